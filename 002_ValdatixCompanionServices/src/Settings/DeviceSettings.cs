/*
 * Serializable, observable holder for the last connected IP and the IP history. Each setter goes
 * through SetProperty, which raises PropertyChanged only when the new value differs from the
 * stored one. For the array, that means only a different array reference counts as a change.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Valdatix.Companion.Services.Settings
{
    [Serializable]
    public class DeviceSettings : ObservableObject
    {
        string m_lastConnectedIp;
        string[] m_ipAddressHistory;

        public string LastConnectedIp
        {
            get => m_lastConnectedIp;
            set => SetProperty(ref m_lastConnectedIp, value);
        }

        public string[] IpAddressHistory
        {
            get => m_ipAddressHistory;
            set => SetProperty(ref m_ipAddressHistory, value);
        }
    }
}
