// Replacement of the Firebase Realtime Database (a server): the tree is read from the JSON file that
// FIREBASE_DATABASE names (default database.json in the working folder), each time it is asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference GetReference(string path) => new DatabaseReference(path);
    }

    public class DatabaseReference
    {
        readonly string path;
        internal DatabaseReference(string path) { this.path = path.Trim('/'); }
        public DatabaseReference Child(string pathString) => new DatabaseReference(path + "/" + pathString);

        DataSnapshot Read()
        {
            string file = Environment.GetEnvironmentVariable("FIREBASE_DATABASE") ?? "database.json";
            return new DataSnapshot(JsonNode.Parse(File.ReadAllText(file))).Child(path);
        }

        /// <summary>A faulted task when the file is missing or unreadable.</summary>
        public Task<DataSnapshot> GetValueAsync()
        {
            try { return Task.FromResult(Read()); }
            catch (Exception e) { return Task.FromException<DataSnapshot>(e); }
        }

        /// <summary>Raised on the frame loop once when subscribed, with the value the file holds then.</summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add
            {
                Host.Later(() =>
                {
                    ValueChangedEventArgs args;
                    try { args = new ValueChangedEventArgs { Snapshot = Read() }; }
                    catch (Exception e) { args = new ValueChangedEventArgs { DatabaseError = new DatabaseError { Message = e.Message } }; }
                    value(this, args);
                });
            }
            remove { }
        }
    }

    public class DataSnapshot
    {
        readonly JsonNode node;
        internal DataSnapshot(JsonNode node) { this.node = node; }

        public DataSnapshot Child(string path)
        {
            JsonNode n = node;
            foreach (string key in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
                n = n is JsonObject o ? o[key] : n is JsonArray a && int.TryParse(key, out int i) && i < a.Count ? a[i] : null;
            return new DataSnapshot(n);
        }
        public bool HasChild(string path) => Child(path).node != null;

        /// <summary>As Firebase gives values: string, bool, long, double, a dictionary or a list; null where nothing is.</summary>
        public object GetValue(bool useExportFormat) => Convert(node);

        static object Convert(JsonNode n)
        {
            switch (n)
            {
                case JsonObject o: return o.ToDictionary(p => p.Key, p => Convert(p.Value));
                case JsonArray a: return a.Select(Convert).ToList();
                case JsonValue v:
                    JsonElement e = v.GetValue<JsonElement>();
                    if (e.ValueKind == JsonValueKind.String) return e.GetString();
                    if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) return e.GetBoolean();
                    return e.TryGetInt64(out long l) ? l : e.GetDouble();
                default: return null;
            }
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public DataSnapshot Snapshot { get; internal set; }
        public DatabaseError DatabaseError { get; internal set; }
    }

    public class DatabaseError
    {
        public string Message { get; internal set; }
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        /// <summary>Runs the continuation on the frame loop, Unity's main thread, where engine calls are allowed.</summary>
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation) => task.ContinueWith(continuation, Host.scheduler);
    }
}
