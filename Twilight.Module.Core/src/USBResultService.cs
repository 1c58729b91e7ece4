/*
 * Builds a menu tree from removable drives and collects result files from the entries the user
 * checked. GetUSBDirectories looks on each ready removable drive for a TestData folder. It makes
 * one item per device subfolder, each holding one child item per project subfolder. The file
 * methods then walk that tree and search each checked project's folder, subfolders included, for
 * .tpd or .tpdx files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core
{
    /// <summary>
    /// Holds a current count and a total for progress reporting.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int current, int total)
        {
            Current = current;
            Total = total;
        }
        public int Current { get; set; }
        public int Total { get; set; }
    }

    public class USBResultService : IUSBResultService
    {
        /// <summary>
        /// IsChecked is read only on second-level (project) items; a device item's own check state
        /// is ignored. The ".tpd" suffix does not match ".tpdx" files.
        /// </summary>
        public List<string> GetTPDFiles(List<USBMenuItem> items)
        {
            List<string> lstFiles = new List<string>();

            foreach (USBMenuItem oItem in items)
            {
                foreach (var subItem in oItem.Items)
                {
                    if (subItem.IsChecked)
                    {
                        lstFiles.AddRange(Directory.GetFiles(subItem.FilePath, "*.*", SearchOption.AllDirectories).Where(s => s.EndsWith(".tpd")).ToList());
                    }
                }
            }

            return lstFiles;
        }


        /// <summary>
        /// Same walk as GetTPDFiles, but keeps only names ending in ".tpdx".
        /// </summary>
        public List<string> GetTPDXFiles(List<USBMenuItem> items)
        {
            List<string> lstFiles = new List<string>();

            foreach (USBMenuItem oItem in items)
            {
                foreach (var subItem in oItem.Items)
                {
                    if (subItem.IsChecked)
                    {
                        lstFiles.AddRange(Directory.GetFiles(subItem.FilePath, "*.*", SearchOption.AllDirectories).Where(s => s.EndsWith(".tpdx")).ToList());
                    }
                }
            }

            return lstFiles;
        }

        public List<USBMenuItem> GetUSBDirectories()
        {
            List<USBMenuItem> devices = new List<USBMenuItem>();

            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                // Drives that are not ready are skipped, since reading their contents would throw.
                if (d.DriveType == DriveType.Removable && d.IsReady)
                {
                    devices.AddRange(GetDevices(d.Name));
                }
            }
            return devices;
        }

        private List<USBMenuItem> GetDevices(string usbPath)
        {
            List<USBMenuItem> devices = new List<USBMenuItem>();
            // A drive without a TestData folder at its root adds no items.
            if (Directory.Exists(Path.Combine(usbPath, "TestData")))
            {
                foreach (var directory in Directory.GetDirectories(Path.Combine(usbPath, "TestData")))
                {
                    devices.Add(new USBMenuItem()
                    {
                        Title = Path.GetFileName(directory),
                        FilePath = directory,
                        Items = new System.Collections.ObjectModel.ObservableCollection<USBMenuItem>(GetProjects(directory))
                    });
                }
            }

            return devices;
        }

        /// <summary>
        /// Project items get no children, so they are the leaves whose FilePath the file searches
        /// use.
        /// </summary>
        private List<USBMenuItem> GetProjects(string devicePath)
        {
            List<USBMenuItem> projects = new List<USBMenuItem>();

            foreach (var directory in Directory.GetDirectories(devicePath))
            {
                projects.Add(new USBMenuItem()
                {
                    Title = Path.GetFileName(directory),
                    FilePath = directory,
                });
            }

            return projects;
        }
    }
}
