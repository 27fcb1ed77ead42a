namespace SignUpCourses.LocalDB.Repositories
{
  using SignUpCourses.LocalDB.Database;
  using SignUpCourses.LocalDB.Interfaces;
  using SQLite;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Runtime.CompilerServices;
  using System.Threading.Tasks;

  public class BaseRepository<T> : IBaseRepository<T>, IDisposable where T : new()
  {
    private static object locker = new object();
    private SQLiteConnection database;

    public BaseRepository()
    {
      SignUpCoursesDatabase signUpCoursesDatabase = SignUpCoursesDatabase.getInstance();
      this.database = signUpCoursesDatabase.getDatabase();
    }

    public int insertData(T data)
    {
      try
      {
        lock (locker)
        {
          int num = this.database.Insert((object) data);
          return num <= 0 ? 0 : this.database.ExecuteScalar<int>("SELECT last_insert_rowid();", new object[0]);
        }
      }
      catch (SQLiteException ex)
      {
        return -1;
      }
    }

    public Task<int> insertDataAsync(T data)
    {
      return Task.Run<int>((Func<int>) (() => this.insertData(data)));
    }

    public Task<int> insertAllDataAsync(List<T> data)
    {
      return Task.Run<int>((Func<int>) (() =>
      {
        try
        {
          lock (locker)
            return this.database.InsertAll((IEnumerable) data, true);
        }
        catch (SQLiteException ex)
        {
          return -1;
        }
      }));
    }

    public Task<int> deleteDataAsync(T data)
    {
      return Task.Run<int>((Func<int>) (() =>
      {
        try
        {
          lock (locker)
          {
            if ((object) data == null)
              return 0;
            return this.database.Delete((object) data);
          }
        }
        catch (SQLiteException ex)
        {
          return -1;
        }
      }));
    }

    public Task<int> deleteAllDataAsync(List<T> data)
    {
      return Task.Run<int>((Func<int>) (() =>
      {
        try
        {
          lock (locker)
          {
            foreach (T obj in data)
              this.database.Delete((object) obj);
            return 1;
          }
        }
        catch (SQLiteException ex)
        {
          return -1;
        }
      }));
    }

    public Task<int> editDataAsync(T data)
    {
      return Task.Run<int>((Func<int>) (() =>
      {
        try
        {
          lock (locker)
            return this.database.Update((object) data);
        }
        catch (SQLiteException ex)
        {
          return -1;
        }
      }));
    }

    public List<T> searchFor(Expression<Func<T, bool>> expression)
    {
      try
      {
        return this.database.Table<T>().Where(expression).ToList<T>();
      }
      catch (Exception ex)
      {
        return (List<T>) null;
      }
    }

    public List<T> GetAll()
    {
      return this.database.Table<T>().ToList<T>();
    }

    public void DeleteAll()
    {
      this.database.Execute("DELETE FROM " + typeof (T).Name, new object[0]);
    }

    public T GetFirstOrDefault()
    {
      return this.database.Table<T>().FirstOrDefault();
    }

    public void Dispose()
    {
    }
  }
}
