// Stand-in for XNA 4.0's Microsoft.Xna.Framework.Storage (the storage device), which MonoGame does
// not have and no registry serves. There is one device; a container is a real folder under the
// user's data folder and its files are real files.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        public bool IsConnected => true;

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return Complete(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((Done)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SavedGames", displayName);
            Directory.CreateDirectory(folder);
            return Complete(new StorageContainer(folder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((Done)result).Value;
        }

        // The selector has only one device to offer and a folder opens at once, so each call
        // completes before it returns and then calls back, as XNA does once it completes.
        static IAsyncResult Complete(object value, AsyncCallback callback, object state)
        {
            Done done = new Done { Value = value, AsyncState = state };
            if (callback != null)
                callback(done);
            return done;
        }

        sealed class Done : IAsyncResult
        {
            public object Value;
            public object AsyncState { get; set; }
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously => true;
            public bool IsCompleted => true;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public bool FileExists(string file) => File.Exists(Path.Combine(folder, file));

        public void DeleteFile(string file) => File.Delete(Path.Combine(folder, file));

        public Stream CreateFile(string file) => File.Create(Path.Combine(folder, file));

        public Stream OpenFile(string file, FileMode mode) => File.Open(Path.Combine(folder, file), mode);

        public string[] GetFileNames()
        {
            string[] files = Directory.GetFiles(folder);
            for (int i = 0; i < files.Length; i++)
                files[i] = Path.GetFileName(files[i]);
            return files;
        }

        public void Dispose() { }
    }
}
