/*
 * Base for transfer devices. Subclasses supply file upload, download, delete and listing, and the
 * shared code builds a lock on top of them with a file named "subjects.lock" whose content
 * "remote" marks this side as owner. Lock checks the current lock and then writes the file; Unlock
 * deletes it. Read failures while checking are logged and treated as unreadable content, while
 * failures in the calls that change the lock are rethrown through the callbacks.
 */
using DRATELIO.Common.Logging.Interface;
using System.Linq;
using Valdatix.Companion.Declarations.Enums;
using System.Net.NetworkInformation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text;

namespace Valdatix.Companion.Declarations.Models
{
    public abstract class DeviceBase
    {
        public abstract TransferType TransferType { get; }
        public string Identifier { get; private set; }
        public abstract string Name { get; }

        public virtual bool Connect() => true;

        public virtual void Disconnect() { }

        public abstract Task<bool> Upload(byte[] data, string targetFileName, Action<Exception> exceptionCallback);
        public abstract Task<byte[]> Download(string requestedFileName, Action<Exception> exceptionCallback);
        public abstract Task<bool> DeleteFile(string fileName, Action<Exception> exceptionCallback);
        public abstract Task<IEnumerable<string>> GetFiles(Action<Exception> exceptionCallback);

        public virtual async Task<FileOwner> GetLockFileOwner(Action<Exception> exceptionCallback)
        {
            // If there is no lock file at all, nobody owns the lock.
            if (!(await GetFiles(exceptionCallback)).ToArray().Contains("subjects.lock")) return FileOwner.None;

            var exceptionOccurred = false;
            var data = await Download("subjects.lock", exception =>
            {
                Logger.LogError(GetType(), "Could not read lock file", exception);
                exceptionOccurred = true;
            });

            var str = exceptionOccurred ? string.Empty : Encoding.UTF8.GetString(data);

            // Only the exact content "remote" means this app (Desktop) owns the lock. Any other content, or a
            // failed read, counts as Mobile.
            return str.Equals("remote") ? FileOwner.Desktop : FileOwner.Mobile;
        }

        public virtual async Task<bool> Lock()
        {
            // The rethrowing callbacks make any error the subclass reports surface from Lock as an
            // exception.
            if (await IsLocked(exception => throw exception)) return false;

            return await Upload(Encoding.UTF8.GetBytes("remote"), "subjects.lock", exception => throw exception);
        }

        public virtual Task Unlock()
        {
            return DeleteFile("subjects.lock", exception => throw exception);
        }

        protected void SetIdentifier(string identifier, string prefix)
        {
            // A null or empty identifier leaves Identifier empty instead of holding a bare prefix.
            Identifier = string.IsNullOrEmpty(identifier) ? string.Empty : (prefix + identifier);
        }

        private async Task<bool> IsLocked(Action<Exception> exceptionCallback)
        {
            if (!(await GetFiles(exceptionCallback)).ToArray().Contains("subjects.lock")) return false;

            var exceptionOccurred = false;
            var data = await Download("subjects.lock", exception =>
            {
                Logger.LogError(GetType(), "Could not read lock file", exception);
                exceptionOccurred = true;
            });

            // A lock whose content is "remote" was written by this side and is deleted here, so it
            // does not block. The method returns false only if that delete succeeds; any other
            // content counts as locked.
            var result = (exceptionOccurred ? string.Empty : Encoding.UTF8.GetString(data)).Equals("remote");
            if (result)
            {
                result = await DeleteFile("subjects.lock", exception => throw exception);
            }

            return !result;
        }

        public abstract ILogger Logger { get; }
    }
}
