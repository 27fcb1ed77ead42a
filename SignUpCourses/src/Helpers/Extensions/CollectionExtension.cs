/*
 * Builds a new ObservableCollection from a sequence in enumeration order and returns null for null
 * input; it matches the SignUpCourses.Extensions method, so importing both namespaces makes the
 * call ambiguous.
 */
namespace SignUpCourses.Helpers.Extensions
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;

  public static class CollectionExtension
  {
    public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerableList)
    {
      if (enumerableList == null)
        return null;
      ObservableCollection<T> observableCollection = new ObservableCollection<T>();
      foreach (T obj in enumerableList)
        observableCollection.Add(obj);
      return observableCollection;
    }
  }
}
