/*
 * Contract for the generic SQLite repositories: insert, delete, update, predicate search and
 * listing of all rows.
 */
namespace SignUpCourses.LocalDB.Interfaces
{
  using System;
  using System.Collections.Generic;
  using System.Linq.Expressions;
  using System.Threading.Tasks;

  public interface IBaseRepository<T> : IDisposable
  {
    int insertData(T data);

    Task<int> insertDataAsync(T data);

    Task<int> insertAllDataAsync(List<T> data);

    Task<int> deleteDataAsync(T data);

    Task<int> editDataAsync(T data);

    List<T> searchFor(Expression<Func<T, bool>> expression);

    List<T> GetAll();
  }
}
