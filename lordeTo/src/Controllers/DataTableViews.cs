using System.Data;

namespace lordeTo.Controllers
{
    /// <summary>
    /// Mono's System.Data.DataSetExtensions throws PlatformNotSupportedException from
    /// DataTable.AsDataView(), which the controllers' select lists use. This one, found first from
    /// the controllers' namespace, gives the same view of the table's rows.
    /// </summary>
    public static class DataTableViews
    {
        public static DataView AsDataView(this DataTable table)
        {
            return new DataView(table);
        }
    }
}
