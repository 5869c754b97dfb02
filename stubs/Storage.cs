// Stand-in for XNA's storage device: each container is a folder under the user's local
// application data folder (BizzyBee/<container>), doing real file work.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        static string Root
        {
            get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "BizzyBee"); }
        }

        /// <summary>True while the storage folder exists or can be made.</summary>
        public bool IsConnected
        {
            get
            {
                try
                {
                    Directory.CreateDirectory(Root);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string path = System.IO.Path.Combine(Root, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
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
