/*
 * Provides generic create, read, update and delete for one table type on the shared connection
 * from SignUpCoursesDatabase. Writes run under a lock, and the async methods run the synchronous
 * work on the thread pool. SQLite errors during writes come back as -1 instead of being thrown;
 * reads take no lock.
 */
namespace SignUpCourses.LocalDB.Repositories
{
  using SignUpCourses.LocalDB.Database;
  using SignUpCourses.LocalDB.Interfaces;
  using SQLite;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Threading.Tasks;

  public class BaseRepository<T> : IBaseRepository<T>, IDisposable where T : new()
  {
    /// <summary>
    /// A static field of a generic class exists once per T, so this lock orders writes only among
    /// repositories of the same T.
    /// </summary>
    private static object locker = new object();
    private SQLiteConnection database;

    public BaseRepository()
    {
      this.database = SignUpCoursesDatabase.getInstance().getDatabase();
    }

    public int insertData(T data)
    {
      try
      {
        lock (locker)
        {
          // Insert returns the number of rows added; when positive, last_insert_rowid is read
          // under the same lock and returned as the new id, so the first row in an empty table
          // gives 1. Nothing inserted gives 0.
          return this.database.Insert(data) <= 0 ? 0 : this.database.ExecuteScalar<int>("SELECT last_insert_rowid();");
        }
      }
      catch (SQLiteException)
      {
        return -1;
      }
    }

    public Task<int> insertDataAsync(T data)
    {
      return Task.Run(() => this.insertData(data));
    }

    public Task<int> insertAllDataAsync(List<T> data)
    {
      return Task.Run(() =>
      {
        try
        {
          // Passing true runs the whole list in one transaction, so a failure rolls back every
          // row; the result is the number inserted.
          lock (locker)
            return this.database.InsertAll(data, true);
        }
        catch (SQLiteException)
        {
          return -1;
        }
      });
    }

    public Task<int> deleteDataAsync(T data)
    {
      return Task.Run(() =>
      {
        try
        {
          lock (locker)
          {
            // A null item returns 0 without touching the database.
            if (data == null)
              return 0;
            return this.database.Delete(data);
          }
        }
        catch (SQLiteException)
        {
          return -1;
        }
      });
    }

    public Task<int> deleteAllDataAsync(List<T> data)
    {
      return Task.Run(() =>
      {
        try
        {
          lock (locker)
          {
            // Items are deleted one at a time with no transaction, so an exception partway keeps
            // the earlier deletes and returns -1; full success returns 1.
            foreach (T obj in data)
              this.database.Delete(obj);
            return 1;
          }
        }
        catch (SQLiteException)
        {
          return -1;
        }
      });
    }

    public Task<int> editDataAsync(T data)
    {
      return Task.Run(() =>
      {
        try
        {
          // Update matches on the primary key and returns the rows changed, 0 when none match.
          lock (locker)
            return this.database.Update(data);
        }
        catch (SQLiteException)
        {
          return -1;
        }
      });
    }

    public List<T> searchFor(Expression<Func<T, bool>> expression)
    {
      try
      {
        // The predicate is translated into SQL; any failure, including an expression that cannot
        // be translated, returns null rather than an empty list.
        return this.database.Table<T>().Where(expression).ToList();
      }
      catch (Exception)
      {
        return null;
      }
    }

    public List<T> GetAll()
    {
      // Unlike searchFor, errors here reach the caller.
      return this.database.Table<T>().ToList();
    }

    public void DeleteAll()
    {
      // The table name is taken from the class name, so this works only where the table bears that
      // name.
      this.database.Execute("DELETE FROM " + typeof (T).Name);
    }

    public T GetFirstOrDefault()
    {
      return this.database.Table<T>().FirstOrDefault();
    }

    /// <summary>
    /// Nothing is released; the connection belongs to the shared SignUpCoursesDatabase instance.
    /// </summary>
    public void Dispose()
    {
    }
  }
}
