/*
 * Through a signed-in browser, lists users, creates one with the form's anti-forgery token,
 * refuses the same user twice and a blank email, edits the user, then removes them. Each step's
 * stored values are checked with SQL. It also checks the lookups that list cities of a state and
 * plants of a city.
 */
using System;
using System.Text.RegularExpressions;
using CommonClass;
using Xunit;

namespace lordeTo.Tests
{
    /// <summary>The user screens through the running app.</summary>
    public class UserTests
    {
        static object Scalar(string query) { return new ClsSqlQueries().FunPubStaReturnExecuteScalar(query); }

        [Fact]
        public void UsersAreListedCreatedOnceEditedAndRemoved()
        {
            Browser browser = Browser.SignedIn();
            Assert.Contains("admin@lordeto.local", browser.Get("/User"));
            string form = browser.Get("/User/Create");
            Assert.Contains("Karnataka", form);

            // Fields are name/value pairs, so index 3 holds the EmaiId value that is blanked
            // below.
            string[] fields = { "__RequestVerificationToken", Browser.Token(form), "EmaiId", "clerk@lordeto.local", "State", "Karnataka", "City", "Bengaluru", "PlantCode", "P002", "RoleId", "2", "UserActive", "true" };
            Assert.Contains("User Created Successfully!!", browser.Post("/User/Create", fields));
            Assert.Contains("User is already exist!!", browser.Post("/User/Create", fields));
            fields[3] = "";
            Assert.Contains("User could not be created!!", browser.Post("/User/Create", fields));
            // The refused create left no row with an empty email.
            Assert.Equal(0L, Convert.ToInt64(Scalar("select count(*) from users where email_id = ''")));
            // UserActive true is stored as status '1', together with the posted plant and role.
            string id = Scalar("select user_id from users where email_id = 'clerk@lordeto.local' and plant_code = 'P002' and role_id = 2 and status = '1'").ToString();
            Assert.Contains("clerk@lordeto.local", browser.Get("/User"));

            form = browser.Get("/User/Edit/" + id);
            Assert.Contains("value=\"clerk@lordeto.local\"", form);
            Assert.Contains("User Updated Successfully!!", browser.Post("/User/Edit", "__RequestVerificationToken", Browser.Token(form), "UserId", id, "EmaiId", "clerk@lordeto.local",
                "PlantCode", "P004", "RoleId", "1", "UserActive", "false"));
            // The edit changes plant and role, and UserActive false is stored as 0.
            Assert.Equal("P004/1/0", Scalar("select plant_code || '/' || role_id || '/' || status from users where user_id = " + id));

            // The @ in the email is URL-encoded as %40.
            Assert.Contains("User Deleted Successfully!!", browser.Get("/User/RemoveUser?Email=clerk%40lordeto.local"));
            Assert.Null(Scalar("select user_id from users where email_id = 'clerk@lordeto.local'"));
        }

        [Fact]
        public void CitiesOfStateAndPlantsOfCityAreListed()
        {
            Browser browser = Browser.SignedIn();
            string cities = browser.Get("/User/GetCity?State=Karnataka");
            Assert.Contains("Bengaluru", cities);
            Assert.Contains("Mysuru", cities);
            Assert.DoesNotContain("Pune", cities);
            string plants = browser.Get("/User/GetPlants?City=Bengaluru");
            // Exactly two plants, P001 and P002, are listed for Bengaluru.
            Assert.Equal(2, Regex.Matches(plants, "\"Value\":\"P00[12]\"").Count);
            Assert.DoesNotContain("P003", plants);
        }
    }
}
