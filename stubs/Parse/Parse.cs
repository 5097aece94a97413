// Replaces the Parse SDK (namespace Parse), written from its callers here. The server is a plain
// stand-in: ParseServer, a store in memory for the life of the process. Tasks come back completed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public static class ParseServer
    {
        // objectId -> (class name, saved values)
        public static readonly Dictionary<string, (string className, Dictionary<string, object> values)> Rows =
            new Dictionary<string, (string, Dictionary<string, object>)>();
    }

    public class ParseObject
    {
        readonly string className;
        readonly Dictionary<string, object> values;
        string objectId;

        public ParseObject(string className) : this(className, null, new Dictionary<string, object>()) { }

        ParseObject(string className, string objectId, Dictionary<string, object> values)
        {
            (this.className, this.objectId, this.values) = (className, objectId, values);
        }

        public void Add(string key, object value) => values.Add(key, value);

        public object this[string key] { get => values[key]; set => values[key] = value; }

        // Numbers are converted, so an int saved reads back as a float.
        public T Get<T>(string key) => (T)Convert.ChangeType(values[key], typeof(T));

        public Task SaveAsync()
        {
            // The id is a local GUID made at the first save, where the real SDK takes objectId
            // from the server's reply. Every save stores a full copy of all fields.
            objectId ??= Guid.NewGuid().ToString("N");
            ParseServer.Rows[objectId] = (className, new Dictionary<string, object>(values));
            return Task.CompletedTask;
        }

        public static ParseQuery<ParseObject> GetQuery(string className) => new ParseQuery<ParseObject>(className);

        internal static ParseObject FromRow(string id) =>
            new ParseObject(ParseServer.Rows[id].className, id, new Dictionary<string, object>(ParseServer.Rows[id].values));
    }

    public class ParseQuery<T> where T : ParseObject
    {
        readonly string className;
        readonly List<(string key, object value)> equalTo = new List<(string, object)>();
        string orderBy;
        int limit = 100;

        internal ParseQuery(string className) { this.className = className; }

        public ParseQuery<T> WhereEqualTo(string key, object value) { equalTo.Add((key, value)); return this; }
        public ParseQuery<T> OrderByDescending(string key) { orderBy = key; return this; }
        public ParseQuery<T> Limit(int count) { limit = count; return this; }

        List<T> Run()
        {
            var rows = ParseServer.Rows.Where(r => r.Value.className == className
                && equalTo.All(e => r.Value.values.TryGetValue(e.key, out var v) && Equals(v, e.value)));
            if (orderBy != null)
                rows = rows.OrderByDescending(r => r.Value.values.TryGetValue(orderBy, out var v) ? Convert.ToDouble(v) : double.NegativeInfinity);
            return rows.Take(limit).Select(r => (T)ParseObject.FromRow(r.Key)).ToList();
        }

        public Task<IEnumerable<T>> FindAsync() => Task.FromResult<IEnumerable<T>>(Run());

        // Faulted when nothing matches, as the real SDK answers.
        public Task<T> FirstAsync()
        {
            var found = Run().FirstOrDefault();
            return found != null ? Task.FromResult(found) : Task.FromException<T>(new InvalidOperationException("No results matched the query."));
        }
    }
}
