/*
 * Acts as the COM entry point that Excel loads: it starts the add-in, builds its ribbon and sends
 * ribbon clicks elsewhere. OnConnection sets the thread culture and starts the license manager
 * with product details read from this assembly's file version info. It records the Excel version
 * and attaches AddinManager to Excel only when a license object is returned. GetCustomUI then
 * serves the ribbon markup, and the button, image and visibility callbacks named in that markup
 * pass straight to AddinManager or to embedded icon resources. OnDisconnection detaches the
 * manager and forces a garbage collection.
 */
using Extensibility;
using System;
using PelriRia.Licensing;
using DuplicatesFinderShimLib;
using System.Windows.Forms;
using PelriRia.Tools;
using Excel = Microsoft.Office.Interop.Excel;
using System.Globalization;
using System.Threading;
using PelriRia.XlDuplicatesFinder.Resources;
using System.Reflection;
using stdole;
using System.Drawing;

namespace PelriRia.XlDuplicatesFinder
{
    public class Connect : IDTExtensibility2, IRibbonExtensibility
    {
        public Connect()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
        }

        #region IDTExtensibility2 Members

        public void OnAddInsUpdate(ref Array custom)
        {
           
        }

        public void OnBeginShutdown(ref Array custom)
        {
        }

        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
        
            // The formatting culture is pinned to en-US first, so parsing and formatting during
            // setup do not follow the user's regional settings.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
   
            AddinManager.SetThreadCulture();

            try
            {
                MlHelpProvider.SuperToolTipEnabled = true;

                Guid GUID_APPMENU = new Guid("{9C35285C-FB5F-46e5-959C-FFC38274A09B}");
                Guid GUID_USAGELOG = new Guid("{40A570D1-7F9A-485f-8773-3E610FFFDFA5}");

                // Product name and version for the license provider come from the file version
                // resource of the executing add-in DLL, not from constants.
                System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);

                MlLicenseManager.Init(new DefaultLicenseProvider(
                        info.ProductName,
                        "PelriRiaRemoveDuplicatesFromExcel",
                        GUID_APPMENU,
                        GUID_USAGELOG,
                        info.ProductVersion, 20,
                        DuplicatesFinder.Keys, new DateTime(2017, 12, 11),
                        DuplicatesFinder.ProductUrl,
                        DuplicatesFinder.PurchaseUrl));

                // The host object arrives untyped; if it is not an Excel application the cast
                // throws and the catch block below reports it.
                AddinManager.CurrentVersion = ((Excel.Application)Application).Version;

                MlLicense license = AddinManager.GetLicense();

                // With no license object, AddinManager.Connect is never called and the add-in
                // stays loaded but not attached to Excel.
                if (license != null)
                {
                    // This flag later decides, through GetRegistrationVisible, whether the ribbon
                    // shows the registration button.
                    AddinManager.IsRegistred = license.LicenseType == LicenseType.Registred;
                    AddinManager.Connect(Application);
                }
            }
            catch (Exception ex)
            {
                // Any failure during startup is shown to the user here instead of being passed
                // back to Excel.
                MessageBox.Show("Runtime error. " + ex.Message, "Remove Duplicates from Excel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }

        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
            AddinManager.Disconnect();
            // A forced collection followed by waiting for finalizers lets COM wrappers released
            // during Disconnect be finalized while the add-in unloads.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        

        public void OnStartupComplete(ref Array custom)
        {

        }
        #endregion


        #region IRibbonExtensibility Members

        public string GetCustomUI(string RibbonID)
        {
            AddinManager.SetThreadCulture();

            // Returning an empty string gives Excel no custom ribbon for this add-in.
            if (!AddinManager.IsConnected)
                return "";

            // The tab tag is matched as an exact string, so the shared tab id and label become
            // this add-in's own tab; if the markup differs in any character, it is returned
            // unchanged.
            return DuplicatesFinder.RibbonUI.Replace(
                "<tab idQ=\"mlns:MAPITab\" label=\"Office Assistance\">",
                "<tab idQ=\"mlns:MAPITabNative\" label=\"PelriRia\">");     
        
        }

        public void OnDuplicateRows(IRibbonControl ctrl)
        {
            AddinManager.ProcessRows();
        }

        public void OnHelp(IRibbonControl ctrl)
        {
            AddinManager.Help();
        }

        public void OnLicense(IRibbonControl ctrl)
        {
            AddinManager.License();
        }

        public void OnDuplicateColumns(IRibbonControl ctrl)
        {
            AddinManager.ProcessColumns();
        }

        public void OnLanguageChange(IRibbonControl ctrl)
        {
            // The clicked control's Tag, set in the ribbon markup, tells AddinManager which
            // language to switch to.
            AddinManager.ChangeLanguage(ctrl.Tag);
        }

        public void OnRegister(IRibbonControl ctrl)
        {
            AddinManager.Register();
        }

        public void OnUrlOpen(IRibbonControl ctrl)
        {
            AddinManager.Homepage();
        }

        public void OnAbout(IRibbonControl ctrl)
        {
            AddinManager.About();
        }

        public IPictureDisp GetImage(IRibbonControl control)
        {
            // Each image callback builds a new bitmap on every call; the picture is a copy, so the
            // bitmap is released once it is made.
            using (Bitmap bmp = DuplicatesFinder.duplicates.ToBitmap())
                return CustomAxHost.GetIPictureDispFromImage(bmp);
        }

        public IPictureDisp GetImageLanguageSwitch(IRibbonControl control)
        {
            // Icon-file resources go through MultiIcon and BuildIcon(1) before conversion; the
            // icon and the bitmap are both disposed once the picture exists.
            MultiIcon mIcons = new MultiIcon(DuplicatesFinder.language);
            using (Icon icon = mIcons.BuildIcon(1))
            using (Bitmap bmp = icon.ToBitmap())
                return CustomAxHost.GetIPictureDispFromImage(bmp);
        }

        public IPictureDisp GetHelpImage(IRibbonControl control)
        {
            using (Bitmap bmp = DuplicatesFinder.help1.ToBitmap())
                return CustomAxHost.GetIPictureDispFromImage(bmp);
        }

        public IPictureDisp GetHomepageImage(IRibbonControl control)
        {
            MultiIcon mIcons = new MultiIcon(DuplicatesFinder.web_page);
            using (Icon icon = mIcons.BuildIcon(1))
            using (Bitmap bmp = icon.ToBitmap())
                return CustomAxHost.GetIPictureDispFromImage(bmp);
        }

        public IPictureDisp GetRegistrationImage(IRibbonControl control)
        {
            MultiIcon mIcons = new MultiIcon(DuplicatesFinder.register1);
            using (Icon icon = mIcons.BuildIcon(1))
            using (Bitmap bmp = icon.ToBitmap())
                return CustomAxHost.GetIPictureDispFromImage(bmp);
        }

        public IPictureDisp GetLicenseImage(IRibbonControl control)
        {
            MultiIcon mIcons = new MultiIcon(DuplicatesFinder.license_agreement);
            using (Icon icon = mIcons.BuildIcon(1))
            using (Bitmap bmp = icon.ToBitmap())
                return CustomAxHost.GetIPictureDispFromImage(bmp);
        }

        public bool GetRegistrationVisible(IRibbonControl control)
        {
            // Once the license is registered, the registration button is hidden.
            return !AddinManager.IsRegistred;
        }

        public void OnLoad(IRibbonUI ribbonUI)
        {
            // The ribbon interface passed in at load is kept on AddinManager so other code can
            // reach the live ribbon.
            AddinManager.MainRibbon = ribbonUI;
        }


        #endregion

      
    }
}
