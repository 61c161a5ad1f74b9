// Stands in for Unity IAP: a product's id in each store.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class IDs : IEnumerable
    {
        Dictionary<string, string> mIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                mIds[store] = id;
        }

        public IEnumerator GetEnumerator()
        {
            return mIds.GetEnumerator();
        }
    }
}
