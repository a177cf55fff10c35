// Stand-in for Prism's AddRange extension on collections.
namespace System.Collections.ObjectModel;

public static class CollectionExtensions
{
    public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            collection.Add(item);
        }
    }
}
