namespace CommonClass
{
    /// <summary>
    /// The databases ClsSqlQueries can work with, named by the "DatabaseType" app setting.
    /// </summary>
    public enum DatabaseType
    {
        Access,
        Excel,
        SQLServer,
        Oracle,
        DB2
    }
}
