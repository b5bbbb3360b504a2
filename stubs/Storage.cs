// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage, which MonoGame lacks: the console's storage
// device. It does the real file work in SavedGames/<container name> under the user's local
// application data folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal static readonly StorageDevice Device = new StorageDevice();

        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(root, "SavedGames", titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public void Dispose()
        {
        }
    }
}
