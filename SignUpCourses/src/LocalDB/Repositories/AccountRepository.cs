/*
 * Local repository for AccountInfoModel rows; every operation comes from BaseRepository.
 */
using SignUpCourses.Models.Account;

namespace SignUpCourses.LocalDB.Repositories
{
    public class AccountRepository : BaseRepository<AccountInfoModel>
    {
    }
}
