// Stand-in for the phone's secure storage behind Xamarin.Essentials (a device, not rebuilt): the
// served package is a reference build that throws off a device, so the stand-in phone ships this
// assembly instead. Values live in secure-storage.json in the folder PHONE_DATA_DIR names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly object Gate = new object();

        public static Task SetAsync(string key, string value)
        {
            lock (Gate)
            {
                var values = Read();
                values[key] = value;
                Write(values);
            }

            return Task.CompletedTask;
        }

        public static Task<string> GetAsync(string key)
        {
            lock (Gate)
            {
                return Task.FromResult(Read().TryGetValue(key, out var value) ? value : null);
            }
        }

        public static bool Remove(string key)
        {
            lock (Gate)
            {
                var values = Read();
                var removed = values.Remove(key);
                Write(values);
                return removed;
            }
        }

        private static string FilePath => Path.Combine(
            Environment.GetEnvironmentVariable("PHONE_DATA_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nortevan-phone"),
            "secure-storage.json");

        private static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        private static void Write(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }
    }
}
