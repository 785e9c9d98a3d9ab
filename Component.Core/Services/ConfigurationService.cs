/*
 * Holds every setting in memory as a JSON token under its key id, loaded once when the service is
 * built and written back whole after each change. Reads, writes and deletes all go through one
 * lock. ConfigurationChanged is raised after the file is written and outside the lock, carrying a
 * converter from the stored token to whatever type a handler asks for. Writing a value equal to
 * the stored one changes nothing and raises nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials.Interfaces;

namespace Component.Core.Services
{
    /// <summary>
    /// Settings kept as JSON in one file of the app's data folder. Values are filed under the
    /// key's id, so keys of other types with the same id read the same value, converted on read.
    /// Every call completes synchronously, so callers may block on it.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// Guards the dictionary and the file write, so a save never serializes a dictionary that
        /// another thread is changing.
        /// </summary>
        private readonly object _gate = new object();
        private readonly string _filePath;
        private readonly Dictionary<string, JToken> _values;

        public ConfigurationService(IFileSystem fileSystem)
            : this(Path.Combine(fileSystem.AppDataDirectory, "configuration.json"))
        {
        }

        protected ConfigurationService(string filePath)
        {
            _filePath = filePath;
            // A missing file, or one holding the JSON literal null, starts with an empty
            // dictionary.
            _values = File.Exists(filePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(filePath)) ?? new Dictionary<string, JToken>()
                : new Dictionary<string, JToken>();
        }

        public event EventHandler<ConfigurationChangedEventArgs> ConfigurationChanged;

        public Task<T> GetConfiguration<T>(ConfigurationKey<T> key)
        {
            lock (_gate)
            {
                // A missing id gives the key's default, but a stored null gives default(T). A bool
                // key with default true whose stored token is null therefore reads false.
                return Task.FromResult(_values.TryGetValue(key.Id, out var token) ? ToValue<T>(token) : key.DefaultValue);
            }
        }

        public Task SetConfiguration<T>(ConfigurationKey<T> key, T value)
        {
            // Built before taking the lock. A null value is stored as a JSON null token.
            var token = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            lock (_gate)
            {
                // DeepEquals compares the tokens by content, so setting 5 twice writes and
                // notifies only once.
                if (_values.TryGetValue(key.Id, out var stored) && JToken.DeepEquals(stored, token))
                {
                    return Task.CompletedTask;
                }
                _values[key.Id] = token;
                Save();
            }
            // Raised outside the lock, so handlers do not run while the gate is held.
            RaiseChanged(key.Id, token);
            return Task.CompletedTask;
        }

        public Task<bool> ContainsConfiguration<T>(ConfigurationKey<T> key)
        {
            lock (_gate)
            {
                return Task.FromResult(_values.ContainsKey(key.Id));
            }
        }

        public Task DeleteConfiguration<T>(ConfigurationKey<T> key)
        {
            lock (_gate)
            {
                // Deleting an id that is not stored writes nothing and raises nothing.
                if (!_values.Remove(key.Id))
                {
                    return Task.CompletedTask;
                }
                Save();
            }
            // Readers now see the default, so the change carries it.
            RaiseChanged(key.Id, key.DefaultValue == null ? JValue.CreateNull() : JToken.FromObject(key.DefaultValue));
            return Task.CompletedTask;
        }

        private void RaiseChanged(string id, JToken token)
        {
            // The converter closes over the token, so each handler converts it to the type it
            // needs, for example bool.
            ConfigurationChanged?.Invoke(this, new ConfigurationChangedEventArgs(id, type => token.ToObject(type)));
        }

        private static T ToValue<T>(JToken token)
        {
            return token.Type == JTokenType.Null ? default(T) : token.ToObject<T>();
        }

        private void Save()
        {
            // Creates the data folder if it is missing, then rewrites the whole file as indented
            // JSON.
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            File.WriteAllText(_filePath, JsonConvert.SerializeObject(_values, Formatting.Indented));
        }
    }
}
