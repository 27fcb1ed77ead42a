using System;
using System.IO;
using SignUpCourses.DependencyServices;
using SQLite;

[assembly: Xamarin.Forms.Dependency(typeof(SignUpCourses.Droid.DependencyServices.DatabaseConnection))]
namespace SignUpCourses.Droid.DependencyServices
{
    /// <summary>
    /// Opens the app's SQLite file in the user's personal folder.
    /// </summary>
    public class DatabaseConnection : IDatabaseConnection
    {
        public SQLiteConnection GetDBConnection()
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SignUpCourses.db3");
            return new SQLiteConnection(path);
        }
    }
}
