using SignUpCourses.LocalDB.Repositories;

namespace SignUpCourses.Models.Account
{
    /// <summary>
    /// Access to the signed-in user, backed by the local database.
    /// </summary>
    public class CurrentUser
    {
        private static AccountInfoModel _Current;

        public static AccountInfoModel Current
        {
            get
            {
                AccountRepository repo = new AccountRepository();

                // Each read queries the database, so the static field only mirrors the last value
                // read or written.
                _Current = repo.GetFirstOrDefault();
                return _Current;
            }
            set
            {
                AccountRepository repo = new AccountRepository();

                // The one local row is replaced, so the user is stored even when no row exists yet.
                repo.DeleteAll();
                repo.insertData(value);

                _Current = value;
            }
        }

    }
}
