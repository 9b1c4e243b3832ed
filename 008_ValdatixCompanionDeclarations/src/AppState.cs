/*
 * Relays app-wide notifications: each method raises its matching event to the current subscribers,
 * or does nothing when there are none. No value is stored, so a late subscriber misses earlier
 * changes.
 */
using System;

namespace Valdatix.Companion.Declarations
{
    public class AppState
    {
        public event Action<bool> IsLoadingChanged;
        public event Action SubjectListChanged;
        public event Action<string> DeviceServicePropertyChanged;

        public void SetIsLoading(bool isLoading)
        {
            IsLoadingChanged?.Invoke(isLoading);
        }
        public void NotifySubjectListChanges()
        {
            SubjectListChanged?.Invoke();
        }
        public void NotifyDeviceServicePropertyChanges(string propertyName)
        {
            DeviceServicePropertyChanged?.Invoke(propertyName);
        }
    }
}
