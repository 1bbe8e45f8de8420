/*
 * Main window of a Windows troubleshooting utility in which each button or checkbox handler
 * performs one system action and reports the result in its own status text block or message box.
 * The constructor runs two startup steps: it checks whether the process is elevated, which decides
 * whether the relaunch button shows, and it fills the system summary from environment, management
 * (WMI) and network queries. The other handlers share no state: they launch external processes,
 * change services, write registry values, delete temp files or download files. Nearly every
 * handler catches its own exceptions and turns them into status text, so a failed action never
 * ends the application.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.IO;
using System.Net.NetworkInformation;
using System.Net;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;

namespace TechSupportToolkit
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // InitializeComponent must run first, because both startup calls write to named
            // controls that only exist once the markup has been loaded.
            InitializeComponent();
            CheckAdminStatus();
            DisplaySystemInfo();
        }

        /// <summary>
        /// Shows or hides the shared bottom button panel based on the selected tab's header text.
        /// The comparison ignores case, and a header that is not a plain string (for example,
        /// custom content) becomes an empty string, so that tab keeps the panel visible.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is TabControl tc)
            {
                if (tc.SelectedItem is TabItem selectedTab)
                {
                    string header = selectedTab.Header as string ?? "";
                    if (header.Equals("File Manager", StringComparison.OrdinalIgnoreCase))
                        bottomButtonsPanel.Visibility = Visibility.Collapsed;
                    else
                        bottomButtonsPanel.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// All queries sit in one try block, so any failure replaces the whole summary with a
        /// single error line rather than showing partial results.
        /// </summary>
        private void DisplaySystemInfo()
        {
            try
            {
                string os = Environment.OSVersion.ToString();
                string machineName = Environment.MachineName;
                string userName = Environment.UserName;
                string netVersion = Environment.Version.ToString();
                string arch = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";
                string uptime = GetSystemUptime();
                string timeZone = TimeZoneInfo.Local.StandardName;
                string userDomain = Environment.UserDomainName;
                string cpuName = "Unknown";
                int coreCount = 0;
                // Only the first processor row is used, so a machine with more than one socket
                // reports the name and core count of just one package; with no rows, the defaults
                // "Unknown" and 0 remain.
                using (var processorSearcher = new ManagementObjectSearcher("select Name, NumberOfCores from Win32_Processor"))
                    foreach (ManagementObject obj in processorSearcher.Get())
                    {
                        cpuName = obj["Name"]?.ToString() ?? "Unknown";
                        // Convert.ToInt32 returns 0 for a null property value, so a missing core
                        // count shows as 0 instead of throwing.
                        coreCount = Convert.ToInt32(obj["NumberOfCores"]);
                        break;
                    }
                ulong totalMemory = 0;
                ulong freeMemory = 0;
                // Both memory properties are reported in kilobytes, which is why they are divided
                // by 1024 twice below to reach gigabytes.
                using (var memorySearcher = new ManagementObjectSearcher("select TotalVisibleMemorySize, FreePhysicalMemory from Win32_OperatingSystem"))
                    foreach (ManagementObject obj in memorySearcher.Get())
                    {
                        totalMemory = Convert.ToUInt64(obj["TotalVisibleMemorySize"]);
                        freeMemory = Convert.ToUInt64(obj["FreePhysicalMemory"]);
                        break;
                    }
                // Example: 16777216 KB / 1024 / 1024 = 16.00 GB; the F2 format in the text keeps
                // two decimals, so 8388096 KB shows as 8.00 GB.
                double totalMemoryGB = totalMemory / 1024.0 / 1024.0;
                double freeMemoryGB = freeMemory / 1024.0 / 1024.0;
                string ipAddress = "Not connected";
                // Picks the first interface, in enumeration order, that is up and has an IPv4
                // unicast address; IPv6-only interfaces are passed over, and if nothing matches
                // the text stays "Not connected".
                foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (ni.OperationalStatus == OperationalStatus.Up)
                    {
                        foreach (var addr in ni.GetIPProperties().UnicastAddresses)
                        {
                            if (addr.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                ipAddress = addr.Address.ToString();
                                break;
                            }
                        }
                        // The inner break only leaves the address loop, so the sentinel string
                        // comparison is what stops the outer interface loop once an address has
                        // been found.
                        if (ipAddress != "Not connected") break;
                    }
                }
                txtSystemInfo.Text =
                    $"Operating System: {os}\n" +
                    $"Machine Name: {machineName}\n" +
                    $"User Name: {userName}\n" +
                    $"User Domain: {userDomain}\n" +
                    $".NET Version: {netVersion}\n" +
                    $"Architecture: {arch}\n" +
                    $"Time Zone: {timeZone}\n" +
                    $"System Uptime: {uptime}\n\n" +
                    $"CPU: {cpuName}\n" +
                    $"CPU Cores: {coreCount}\n" +
                    $"RAM Total: {totalMemoryGB:F2} GB\n" +
                    $"RAM Free: {freeMemoryGB:F2} GB\n\n" +
                    $"Active IP Address: {ipAddress}";
            }
            catch (Exception ex)
            {
                txtSystemInfo.Text = $"Error retrieving system info: {ex.Message}";
            }
        }
        /// <summary>
        /// Environment.TickCount64 is milliseconds since the system started; the hours are
        /// truncated totals, not the Hours component, so a two-day uptime reads 48 hours. Example:
        /// 93900000 ms is 26.08 hours, which gives "26 hours, 5 minutes".
        /// </summary>
        private string GetSystemUptime()
        {
            TimeSpan ts = TimeSpan.FromMilliseconds(Environment.TickCount64);
            return $"{(int)ts.TotalHours} hours, {ts.Minutes} minutes";
        }

        /// <summary>
        /// Only drive C is examined; a missing or unready drive makes DriveInfo throw, and the
        /// catch reports it.
        /// </summary>
        private void btnCheckDisk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DriveInfo cDrive = new DriveInfo("C");
                long total = cDrive.TotalSize;
                long free = cDrive.AvailableFreeSpace;
                // Integer division truncates toward zero: 500107862016 bytes / 1073741824 gives
                // 465, not 466. AvailableFreeSpace is the space usable by the current user, which
                // can be lower than the total free space when quotas apply.
                txtDiskInfo.Text = $"Drive: C:\\" +
                                   $"\nTotal Space: {total / (1024 * 1024 * 1024)} GB" +
                                   $"\nFree Space: {free / (1024 * 1024 * 1024)} GB";
            }
            catch (Exception ex)
            {
                txtDiskInfo.Text = $"Error checking disk space: {ex.Message}";
            }
        }

        private void btnFlushDNS_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // UseShellExecute must be false for RedirectStandardOutput to work, which lets
                // ipconfig's printed text be captured and shown in the status box.
                var process = Process.Start(new ProcessStartInfo
                {
                    FileName = "ipconfig",
                    Arguments = "/flushdns",
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    Verb = "runas"
                });
                // Reading the output to the end before WaitForExit avoids a deadlock in which the
                // child blocks on a full output pipe while this thread waits for it to exit.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                txtDNSStatus.Text = "DNS Flushed Successfully:\n" + output;
            }
            catch (Exception ex)
            {
                txtDNSStatus.Text = "Failed to flush DNS: " + ex.Message;
            }
        }

        /// <summary>
        /// Removes the entries directly under the current user's temp folder; each entry is
        /// attempted on its own, so locked or in-use items are skipped silently instead of stopping
        /// the sweep.
        /// </summary>
        private void btnClearTemp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string tempPath = Path.GetTempPath();
                int deletedFiles = 0;
                DirectoryInfo di = new DirectoryInfo(tempPath);
                foreach (FileInfo file in di.GetFiles())
                {
                    // The counter rises only after a successful delete, so skipped files are not
                    // counted.
                    try { file.Delete(); deletedFiles++; }
                    catch { }
                }
                foreach (DirectoryInfo dir in di.GetDirectories())
                {
                    // A folder counts as one entry however many files it held, and a recursive
                    // delete that fails partway is not counted even though some of its contents
                    // may already be gone; this is why the message says "approx.".
                    try { dir.Delete(true); deletedFiles++; }
                    catch { }
                }
                txtClearTempStatus.Text = $"Cleared approx. {deletedFiles} temporary files and folders from {tempPath}";
            }
            catch (Exception ex)
            {
                txtClearTempStatus.Text = "Error clearing temp files: " + ex.Message;
            }
        }

        /// <summary>
        /// A synchronous ping with a 3000 ms timeout, so the window can freeze for up to three
        /// seconds. Any reply status other than Success, such as TimedOut, reads as not reachable,
        /// while exceptions from the ping itself go to the catch.
        /// </summary>
        private void btnCheckInternet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using Ping pingSender = new Ping();
                PingReply reply = pingSender.Send("8.8.8.8", 3000);
                if (reply.Status == IPStatus.Success)
                    txtInternetStatus.Text = "Internet connection: Available";
                else
                    txtInternetStatus.Text = "Internet connection: Not reachable";
            }
            catch (Exception ex)
            {
                txtInternetStatus.Text = "Error checking internet: " + ex.Message;
            }
        }

        /// <summary>
        /// Ends every process with the shell's process name, then starts a new one. If Kill or
        /// Start throws, the catch reports a failure, but any processes already ended stay ended.
        /// </summary>
        private void btnRestartExplorer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (var proc in Process.GetProcessesByName("explorer"))
                    proc.Kill();
                Process.Start("explorer.exe");
                txtServiceStatus.Text = "Windows Explorer restarted successfully.";
            }
            catch (Exception ex)
            {
                txtServiceStatus.Text = "Failed to restart Explorer: " + ex.Message;
            }
        }

        /// <summary>
        /// Stops the service only if it is not already stopped, waits for Stopped, then starts it
        /// and waits for Running. Each WaitForStatus throws a TimeoutException after five seconds,
        /// and that lands in the catch as a failed restart.
        /// </summary>
        private void btnRestartPrintSpooler_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using ServiceController sc = new ServiceController("Spooler");
                if (sc.Status != ServiceControllerStatus.Stopped)
                    sc.Stop();
                // When the service was already stopped, this wait returns at once, so the method
                // also serves to start a stopped spooler.
                sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(5));
                sc.Start();
                sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(5));
                txtServiceStatus.Text = "Print Spooler restarted successfully.";
            }
            catch (Exception ex)
            {
                txtServiceStatus.Text = "Failed to restart Print Spooler: " + ex.Message;
            }
        }

        /// <summary>
        /// Launches an elevated PowerShell that removes every installed package whose name contains
        /// appName. The asterisks make this a substring match, so a short fragment can match more
        /// than one package.
        /// </summary>
        private void RemoveApp(string appName, string displayName)
        {
            try
            {
                // With UseShellExecute and the runas verb, Windows shows an elevation prompt.
                // Declining it raises an exception that the catch reports; otherwise the call
                // returns as soon as the process starts, without waiting for it.
                Process.Start(new ProcessStartInfo
                {
                    FileName = "powershell",
                    Arguments = $"-Command \"Get-AppxPackage *{appName}* | Remove-AppxPackage\"",
                    Verb = "runas",
                    UseShellExecute = true
                });
                // The text only confirms the command was launched; the PowerShell run continues
                // separately, and its result is not checked.
                txtBloatStatus.Text = $"{displayName} removal command sent.";
            }
            catch (Exception ex)
            {
                txtBloatStatus.Text = $"Failed to remove {displayName}: {ex.Message}";
            }
        }
        /// <summary>
        /// Each button passes a package-name fragment for the wildcard match plus a label for the
        /// status text; the fragment, not the label, decides what is removed.
        /// </summary>
        private void btnRemoveXbox_Click(object sender, RoutedEventArgs e) => RemoveApp("XboxApp", "Xbox App");
        private void btnRemoveYourPhone_Click(object sender, RoutedEventArgs e) => RemoveApp("YourPhone", "Your Phone");
        private void btnRemove3DViewer_Click(object sender, RoutedEventArgs e) => RemoveApp("3DViewer", "3D Viewer");
        private void btnRemovePeople_Click(object sender, RoutedEventArgs e) => RemoveApp("People", "People App");
        private void btnRemoveGetHelp_Click(object sender, RoutedEventArgs e) => RemoveApp("GetHelp", "Get Help");
        private void btnRemoveSolitaire_Click(object sender, RoutedEventArgs e) => RemoveApp("MicrosoftSolitaireCollection", "Solitaire");
        private void btnRemoveGameOverlay_Click(object sender, RoutedEventArgs e) => RemoveApp("XboxGameOverlay", "Xbox Game Overlay");
        private void btnRemoveGroove_Click(object sender, RoutedEventArgs e) => RemoveApp("ZuneMusic", "Groove Music");
        private void btnRemoveTeams_Click(object sender, RoutedEventArgs e) => RemoveApp("Teams", "Microsoft Teams");
        private void btnRemoveSkype_Click(object sender, RoutedEventArgs e) => RemoveApp("SkypeApp", "Skype");
        private void btnRemoveOneNote_Click(object sender, RoutedEventArgs e) => RemoveApp("OneNote", "OneNote");
        private void btnRemoveMailCalendar_Click(object sender, RoutedEventArgs e) => RemoveApp("windowscommunicationsapps", "Mail and Calendar");
        private void btnRemoveMoviesTV_Click(object sender, RoutedEventArgs e) => RemoveApp("ZuneVideo", "Movies & TV");
        private void btnRemoveMRPortal_Click(object sender, RoutedEventArgs e) => RemoveApp("Holographic", "Mixed Reality Portal");

        /// <summary>
        /// Registry.SetValue creates the key if it does not exist. This value sits under the
        /// current user's hive, so it needs no elevation and affects only this user.
        /// </summary>
        private void btnDisableCoPilot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced", "ShowCopilotButton", 0, RegistryValueKind.DWord);
                txtUIStatus.Text = "CoPilot has been disabled. Restart Explorer to apply.";
            }
            catch (Exception ex)
            {
                txtUIStatus.Text = "Failed to disable CoPilot: " + ex.Message;
            }
        }

        private void btnDisableCortana_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Writing under HKEY_LOCAL_MACHINE needs administrator rights; without them the
                // write throws and the catch shows the failure text.
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\Windows Search", "AllowCortana", 0, RegistryValueKind.DWord);
                txtUIStatus.Text = "Cortana has been disabled (requires restart).";
            }
            catch (Exception ex)
            {
                txtUIStatus.Text = "Failed to disable Cortana: " + ex.Message;
            }
        }
        
        /// <summary>
        /// Each checked box is applied in order, as its own writes. An exception stops the
        /// remaining tweaks while earlier writes stay in place, and unchecked boxes never restore
        /// any value.
        /// </summary>
        private void btnApplyTweaks_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This block and the other HKEY_LOCAL_MACHINE writes need elevation; the
                // current-user ones below succeed without it, so on an unelevated run an early
                // machine-wide write fails and the later per-user ones are never reached.
                if (chkDisableTelemetry.IsChecked == true)
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\DataCollection", "AllowTelemetry", 0, RegistryValueKind.DWord);

                if (chkDisableOneDrive.IsChecked == true)
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\OneDrive", "DisableFileSyncNGSC", 1, RegistryValueKind.DWord);

                if (chkDisableAdvertisingID.IsChecked == true)
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\AdvertisingInfo", "Enabled", 0, RegistryValueKind.DWord);

                if (chkDisableTips.IsChecked == true)
                {
                    // Registry tweak for Windows tips/suggestions
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\CloudContent", "DisableSoftLanding", 1, RegistryValueKind.DWord);
                    // Both values share one key; if the first write fails, the second is skipped.
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\CloudContent", "DisableWindowsConsumerFeatures", 1, RegistryValueKind.DWord);
                }

                // Disable Bing search integration in Explorer/Search
                if (chkDisableBingSearch.IsChecked == true)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Search", "BingSearchEnabled", 0, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Search", "CortanaConsent", 0, RegistryValueKind.DWord);
                }
                // Disable background tips and app promos (Windows Spotlight)
                if (chkDisableWindowsSpotlight.IsChecked == true)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager", "SystemPaneSuggestionsEnabled", 0, RegistryValueKind.DWord);
                }           
                
                // Disable Automatic Windows Updates
                if (chkDisableWindowsUpdate.IsChecked == true)
                {
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\WindowsUpdate\AU", "NoAutoUpdate", 1, RegistryValueKind.DWord);
                }

                // Disable Feedback Hub notifications
                if (chkDisableFeedbackHub.IsChecked == true)
                {
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\DataCollection", "DoNotShowFeedbackNotifications", 1, RegistryValueKind.DWord);
                }

                // Disable Windows Sync Settings (stop syncing settings across devices)
                if (chkDisableSyncSettings.IsChecked == true)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\SettingSync", "Enabled", 0, RegistryValueKind.DWord);
                }

                // Disable Xbox Game Bar (capture & overlay)
                if (chkDisableGameBar.IsChecked == true)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\GameDVR", "AppCaptureEnabled", 0, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\GameDVR", "GameDVR_Enabled", 0, RegistryValueKind.DWord);
                }
                               
                // Disable Background Apps (globally for current user)
                if (chkDisableBackgroundApps.IsChecked == true)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\BackgroundAccessApplications", "GlobalUserDisabled", 1, RegistryValueKind.DWord);
                }

                // Disable Search Indexing service
                if (chkDisableSearchIndexing.IsChecked == true)
                {
                    // Sets the search service's Start value to 4, which the service manager treats
                    // as disabled, so the change persists across restarts. A running instance is
                    // also stopped now.
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows Search", "SetupCompletedSuccessfully", 0, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\WSearch", "Start", 4, RegistryValueKind.DWord);
                    using (var sc = new ServiceController("WSearch"))
                    {
                        if (sc.Status == ServiceControllerStatus.Running)
                        {
                            sc.Stop();
                            // WaitForStatus throws after ten seconds if the service has not
                            // stopped, and that is reported through the catch as an error for the
                            // whole batch.
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
                        }
                    }
                }



                txtToggleStatus.Text = "Selected tweaks have been applied. Restart may be required.";
            }
            catch (Exception ex)
            {
                txtToggleStatus.Text = "Error applying tweaks: " + ex.Message;
            }
        }

        /// <summary>
        /// Writes only the checked values, each as 1, into one setup key under HKEY_LOCAL_MACHINE,
        /// so elevation is needed. Values left unchecked are neither written nor removed, and a
        /// failed write skips the rest.
        /// </summary>
        private void btnApplyBypassTweaks_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (chkBypassTPM.IsChecked == true)
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\Setup\LabConfig", "BypassTPMCheck", 1, RegistryValueKind.DWord);

                if (chkBypassRAM.IsChecked == true)
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\Setup\LabConfig", "BypassRAMCheck", 1, RegistryValueKind.DWord);

                if (chkBypassSecureBoot.IsChecked == true)
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\Setup\LabConfig", "BypassSecureBootCheck", 1, RegistryValueKind.DWord);

                if (chkBypassCPU.IsChecked == true)
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\Setup\LabConfig", "BypassCPUCheck", 1, RegistryValueKind.DWord);

                txtBypassStatus.Text = "Bypass keys applied successfully.";
            }
            catch (Exception ex)
            {
                txtBypassStatus.Text = "Error applying bypass keys: " + ex.Message;
            }
        }

        /// <summary>
        /// IsInRole reflects the process token, so under User Account Control an administrator
        /// account running unelevated is reported as not an administrator.
        /// </summary>
        private void CheckAdminStatus()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                btnRunAsAdmin.Visibility = Visibility.Visible;
                txtAdminStatus.Text = "Not running as administrator.";
            }
            else
            {
                btnRunAsAdmin.Visibility = Visibility.Collapsed;
                txtAdminStatus.Text = "Running with administrator privileges.";
            }
        }
        /// <summary>
        /// Restarts this same executable through the shell with the runas verb, which shows an
        /// elevation prompt.
        /// </summary>
        private void btnRunAsAdmin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var exeName = Process.GetCurrentProcess().MainModule.FileName;
                ProcessStartInfo startInfo = new ProcessStartInfo(exeName)
                {
                    Verb = "runas",
                    UseShellExecute = true
                };
                Process.Start(startInfo);
                // Shutdown runs only after Process.Start returns, so declining the prompt throws
                // first, the message box appears and the current instance keeps running.
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to restart as administrator: " + ex.Message);
            }
        }

        // ISO/Download media creation buttons
        private void btnDownloadWin11_Click(object sender, RoutedEventArgs e) =>
            OpenUrl("https://go.microsoft.com/fwlink/?linkid=2156295", "Windows 11 Media Creation Tool");
        private void btnDownloadWin10_Click(object sender, RoutedEventArgs e) =>
            OpenUrl("https://go.microsoft.com/fwlink/?LinkId=691209", "Windows 10 Media Creation Tool");
        private void btnOpenWin11ISO_Click(object sender, RoutedEventArgs e) =>
            OpenUrl("https://www.microsoft.com/software-download/windows11", "Windows 11 ISO page");
        private void btnOpenWin10ISO_Click(object sender, RoutedEventArgs e) =>
            OpenUrl("https://www.microsoft.com/software-download/windows10", "Windows 10 ISO page");
        private void btnOpenWin81ISO_Click(object sender, RoutedEventArgs e) =>
            OpenUrl("https://archive.org/details/win-8.1-english_202301", "Windows 8.1 ISO page");
        private void btnOpenWin7ISO_Click(object sender, RoutedEventArgs e) =>
            OpenUrl("https://archive.org/details/Windows7-iso", "Windows 7 ISO page");
        private void btnOpenWinVistaISO_Click(object sender, RoutedEventArgs e) =>
            OpenUrl("https://archive.org/details/windows-vista-sp0-sp1-sp2-msdn-iso-files-en-de-ru-tr-x86-x64", "Windows Vista ISO page");
        private void btnOpenWinXPISO_Click(object sender, RoutedEventArgs e) =>
            OpenUrl("https://archive.org/details/WinXPProSP3x86", "Windows XP ISO page");

        /// <summary>
        /// Shell execution hands the URL to the default handler, normally the browser; the success
        /// text means only that the launch did not throw.
        /// </summary>
        private void OpenUrl(string url, string label)
        {
            try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); txtDownloadStatus.Text = label + " opened in browser."; }
            catch (Exception ex) { txtDownloadStatus.Text = "Failed to open " + label + ": " + ex.Message; }
        }

        /// <summary>
        /// Shell execution with runas raises an elevation prompt; declining it ends up in the
        /// message box rather than a status text.
        /// </summary>
        private void btnOpenCmdAdmin_Click(object sender, RoutedEventArgs e)
        {
            try { Process.Start(new ProcessStartInfo("cmd.exe") { Verb = "runas", UseShellExecute = true }); }
            catch (Exception ex) { MessageBox.Show("Failed to open CMD as admin: " + ex.Message); }
        }
        private void btnOpenPowerShellAdmin_Click(object sender, RoutedEventArgs e)
        {
            try { Process.Start(new ProcessStartInfo("powershell.exe") { Verb = "runas", UseShellExecute = true }); }
            catch (Exception ex) { MessageBox.Show("Failed to open PowerShell as admin: " + ex.Message); }
        }

        // --- Software & Installer Download Handlers ---
        private void btnDownloadChrome_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://dl.google.com/chrome/install/latest/chrome_installer.exe", "Google Chrome");

        private void btnDownloadFirefox_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://download.mozilla.org/?product=firefox-latest&os=win64&lang=en-US", "Mozilla Firefox");

        private void btnDownload7Zip_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://www.7-zip.org/a/7z1900-x64.exe", "7-Zip");

        private void btnDownloadVLC_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://get.videolan.org/vlc/3.0.18/win64/vlc-3.0.18-win64.exe", "VLC Media Player");

        private void btnDownloadNotepadPP_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://github.com/notepad-plus-plus/notepad-plus-plus/releases/download/v8.5.7/npp.8.5.7.Installer.x64.exe", "Notepad++");

        private void btnDownloadOneDrive_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://go.microsoft.com/fwlink/p/?linkid=844652", "OneDrive");

        private void btnDownloadMalwarebytes_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://downloads.malwarebytes.com/file/mb3", "Malwarebytes");

        private void btnDownloadGitHubDesktop_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://central.github.com/deployments/desktop/desktop/latest/win32", "GitHub Desktop");

        private void btnDownloadCPUZ_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://download.cpuid.com/cpu-z/cpu-z_2.09-en.exe", "CPU-Z");

        private void btnDownloadGPUZ_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://download.techpowerup.com/gpuz/gpuz_2.55.0.exe", "GPU-Z");

        private void btnDownloadSpeccy_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://download.ccleaner.com/speccy/setup/speccy_setup.exe", "Speccy");

        private void btnDownloadWireshark_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://1.as.dl.wireshark.org/win64/Wireshark-win64-4.0.6.exe", "Wireshark");
            
        private void btnDownloadRufus_Click(object sender, RoutedEventArgs e) =>
            DownloadInstaller("https://github.com/pbatard/rufus/releases/download/v4.3.1/rufus-4.3.1.exe", "Rufus");

        /// <summary>
        /// Because this is async void, no caller can observe errors, so the catch here is the only
        /// place download or launch failures are handled. After the await, execution returns to the
        /// UI thread, which is where the message box and the launch run.
        /// </summary>
        private async void DownloadInstaller(string url, string appName)
        {
            try
            {
                // The target is the Downloads folder under the user profile, built by joining the
                // path rather than asking the shell for the known folder.
                string userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                string downloadsPath = Path.Combine(userProfile, "Downloads");
                // The file name is the last segment of the URL path; the query string is ignored.
                // A path of just "/" gives an empty name, so appName + ".exe" is used, and a
                // segment with no extension gets ".exe" added, so a path ending "/file/mb3" saves
                // as "mb3.exe".
                string fileName = Path.GetFileName(new Uri(url).LocalPath);
                if (string.IsNullOrEmpty(fileName))
                    fileName = appName + ".exe";
                else if (string.IsNullOrEmpty(Path.GetExtension(fileName)))
                    fileName += ".exe";
                string destPath = Path.Combine(downloadsPath, fileName);

                using (var client = new WebClient())
                {
                    // Download installer to Downloads folder
                    await client.DownloadFileTaskAsync(new Uri(url), destPath);
                }

                // The box blocks until dismissed, so the installer starts only after the user
                // closes it.
                MessageBox.Show($"{appName} has been downloaded to:\n{destPath}", "Download Complete", MessageBoxButton.OK, MessageBoxImage.Information);

                // Launch installer
                Process.Start(new ProcessStartInfo(destPath)
                {
                    UseShellExecute = true,
                    CreateNoWindow = false
                });
            }
            catch (Exception)
            {
                // Every failure, whether in the download or in launching the file, shows this same
                // message, and the exception detail is discarded.
                MessageBox.Show($"{appName} may have not downloaded. Check in Downloads folder.", "Check Downloads.", MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }
    }
}
