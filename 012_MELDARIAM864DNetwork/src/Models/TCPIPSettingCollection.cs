/*
 * Collection of network settings, with checks that sort entries into available and unavailable
 * lists supplied by the caller. CheckNetworkArea tests each non-wide-area entry against its NIC
 * subnet and gateway. RemoveConflict drops wide-area entries whose host address is also used by a
 * non-wide-area entry. CheckConflict moves duplicate host addresses out of the available list. An
 * entry is added to a list only if that list does not already contain it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Net;

using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using MELDARIA.M864D.Manager;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Network.Models
{
    public class TCPIPSettingCollection : ObservableCollection<TCPIPSettingInfo >
    {
        public void NotifyChange()
        {
            // A single Reset event, which bound views treat as a full reload.
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            base.OnCollectionChanged(args);
        }

        /// <summary>
        /// ネットワーク領域（エリア）の確認
        /// </summary>
        public bool CheckNetworkArea(TCPIPSettingCollection lstAvailable, TCPIPSettingCollection lstUnavailable)
        {
            // Stays true only if no entry goes to the unavailable list, so an empty collection
            // returns true.
            bool result = true;

            foreach(var setting in this )
            {
                // Wide-area entries skip both tests and always count as available.
                if (setting.IsWideArea)
                {
                    if (!lstAvailable.Contains(setting))
                    {
                        lstAvailable.Add(setting);
                    }
                    continue;
                }

                // All five addresses are turned into numbers so the subnet tests below are bitwise
                // ANDs.
                long x = IPSettingDlg.GetValueOfIPAddress(setting.HostAddress);
                long y = IPSettingDlg.GetValueOfIPAddress(setting.SubnetMask);
                long z = IPSettingDlg.GetValueOfIPAddress(setting.DefaultGW);
                long w = IPSettingDlg.GetValueOfIPAddress(setting.NICAddress);
                long v = IPSettingDlg.GetValueOfIPAddress(setting.NICIPv4Mask);

                // 管理ソフトが稼動してるマシーンとM864DのIPアドレスの領域(section)が一致してるか
                bool isValidSection = false;
                // Example: x=0x0A01, w=0x0A02 and v=0xFF00 both mask to 0x0A00, so the entry is in
                // the NIC's section; with w=0x0B02 the masks differ and the entry fails.
                if ((x & v) == (w & v))
                {
                    isValidSection = true;
                }

                // M864DのIPアドレスとデフォルトゲートウェイの領域（section)が一致してるか
                bool isValidDG = false;
                // This compares host and gateway address under the device's own mask. A
                // zero gateway value passes even when they differ.
                if ((x & y) == (z & y))
                {
                    isValidDG = true;
                }
                else if (z == 0)
                {
                    isValidDG = true;
                }

                // Both tests must pass; failing either sends the entry to the unavailable list and
                // makes the result false.
                if (isValidSection &&(isValidDG != false))
                {
                    if (!lstAvailable.Contains(setting))
                    {
                        lstAvailable.Add(setting);
                    }
                }
                else
                {
                    if (!lstUnavailable.Contains(setting))
                    {
                        lstUnavailable.Add(setting);
                    }
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// ワイドエリアと他のネットワークエリア間の競合排除
        /// </summary>
        /// <param name="lstAvailable"></param>
        /// <param name="lstUnavailable"></param>
        public void RemoveConflict(
            TCPIPSettingCollection lstAvailable,
            TCPIPSettingCollection lstUnavailable)
        {
            // Removals are collected first because changing the collection while enumerating it
            // throws.
            var removeList = new List<TCPIPSettingInfo>();

            foreach (var setting in this)
            {
                if (!setting.IsWideArea)
                {
                    continue;
                }

                IPAddress addr = setting.HostAddress;
                // The break stops the scan at the first match, so each wide-area entry is queued
                // at most once.
                foreach (var toCheck in this )
                {
                    // ワイドエリアと同じIPアドレスのネットワークエリア情報を検出し、
                    // 競合の可能性がある（実際には競合している）ため、リストから削除
                    if (!ReferenceEquals(toCheck, setting) &&
                        addr.Equals(toCheck.HostAddress) &&
                        !toCheck.IsWideArea)
                    {
                        removeList.Add(setting);
                        break;
                    }
                }
            }

            // A removed wide-area entry is taken out of this collection and both lists;
            // non-wide-area entries with the same address stay.
            foreach (var item in removeList)
            {
                this.Remove(item);
            }
            foreach (var item in removeList)
            {
                lstAvailable.Remove(item);
            }
            foreach (var item in removeList)
            {
                lstUnavailable.Remove(item);
            }
        }

        /// <summary>
        /// ネットワークエリア内のIPアドレスの競合の確認
        /// </summary>
        /// <param name="lstAvailable"></param>
        /// <param name="lstUnavailable"></param>
        /// <returns></returns>
        public static bool CheckConflict(
            TCPIPSettingCollection lstAvailable,
            TCPIPSettingCollection lstUnavailable)
        {
            bool isConflict = false;
            var removeList = new List<TCPIPSettingInfo>();

            // Example: A and B in lstAvailable share a host address. With equal NICs both move. If
            // A's NIC is null and B's is set, only A moves, since B's NIC does not equal null.
            // With different non-null NICs neither moves.
            foreach (var setting in lstAvailable )
            {
                IPAddress addr = setting.HostAddress;
                IPAddress nicAddr = setting.NICAddress;
                foreach (var toCheck in lstAvailable )
                {
                    // 同じIPアドレスを検出
                    if (!object.ReferenceEquals(setting, toCheck) &&
                        addr.Equals(toCheck.HostAddress))
                    {
                        // NICアドレスが不正（nullや空白）or 同一NIC上ならば、IPアドレスの重複のため、
                        // 競合の可能性あり（実際には競合している）のでリストから削除
                        if (nicAddr == null || nicAddr.Equals(toCheck.NICAddress))
                        {
                            // The Contains check keeps an entry queued once when it matches
                            // several others.
                            if (!removeList.Contains(setting))
                            {
                                removeList.Add(setting);
                            }
                        }
                    }
                }
            }
            
            // Moves happen after the scan because lstAvailable was being enumerated above.
            foreach (var item in removeList)
            {
                lstAvailable.Remove(item);
                if (!lstUnavailable.Contains(item))
                {
                    lstUnavailable.Add(item);
                }
                isConflict = true;
            }

            // Reset is raised on both lists only when something moved.
            if (isConflict)
            {
                lstAvailable.NotifyChange();
                lstUnavailable.NotifyChange();
            }

            // True means no conflict was found.
            return !isConflict;
        }
    }
}
