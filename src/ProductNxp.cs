/*
 * Adapts the Product calls to a RomUpdate component: each call maps to one method of update, and
 * failures become result codes. StartUpdate pushes the tool-wide settings and then the image, and
 * SetOption pushes the choices for one update. HasOption says which of those choices the profile
 * offers. Calls wrapped in try return COMPWARE_METHOD_FAIL with the exception text in lastErrMsg,
 * while FetchProgress and SetOption let exceptions through. ProductMar and ProductNvd add nothing
 * and behave exactly like this class.
 */
using System;
using System.Collections.Generic;
using ROMUPDATESVRLib;

namespace SoftwareUpdateTool
{
    /// <summary>
    /// Handler for S1 images: drives the RomUpdate component (RomUpdateSvr.dll), as ProductQc
    /// drives the QPD component.
    /// </summary>
    class ProductNxp : Product
    {
        /// <summary>
        /// Parameter ids for SetParam; each is set to 1 or 0, except ROM_SET_USER, which takes the
        /// tool user's numeric value.
        /// </summary>
        private const int ROM_SET_BACKUP = 1;
        private const int ROM_SET_ERASE_FLASH = 2;
        private const int ROM_SET_DBG_FATAL_ERR = 4;
        private const int ROM_SET_USER = 48;
        private const int ROM_SET_EXCLUDE_USER_DATA = 50;
        private const int ROM_SET_ALLOW_DOWNGRADE = 51;
        private const int ROM_SET_BUNDLED_IMG = 52;
        private const int ROM_SET_SKIP_PID_DATA = 53;

        private const long COMPWARE_METHOD_FAIL = 12303;

        /// <summary>
        /// One component instance per handler, created with it; every method talks to this same
        /// instance, so the values from SetOption are still in place when StartUpdate runs.
        /// </summary>
        protected CRomUpdate update = new CRomUpdateClass();

        public ProductNxp(ToolParam toolParam) : base(toolParam)
        {
        }

        public override long StartUpdate(string imagePath)
        {
            try
            {
                update.SetParam(ROM_SET_USER, (int)toolParam.ToolUser);
                update.SetParam(ROM_SET_BUNDLED_IMG, toolParam.BundledImageExist ? 1 : 0);
                update.SetParam(ROM_SET_ALLOW_DOWNGRADE, toolParam.AllowDowngrade ? 1 : 0);
                // Counted before the image is set, so an attempt that fails at SetImage or
                // StartUpdate still counts.
                runCount++;

                long result;
                // The || stops at the first nonzero code: if SetImage fails, StartUpdate is not
                // called and result keeps the SetImage code; zero means both calls succeeded.
                if ((result = update.SetImage(imagePath)) != 0 || (result = update.StartUpdate()) != 0)
                {
                    lastErrMsg = FetchMessage();
                }
                return result;
            }
            catch (Exception ex)
            {
                lastErrMsg = ex.Message;
                return COMPWARE_METHOD_FAIL;
            }
        }

        public override long StopUpdate()
        {
            try
            {
                return update.StopUpdate();
            }
            catch (Exception ex)
            {
                lastErrMsg = ex.Message;
                return COMPWARE_METHOD_FAIL;
            }
        }

        public override bool FetchProgress(out bool finish, out long result, out string message, out int percentage, out string detailMessage)
        {
            int finishFlag;
            // The component gives the detail text before the main message, the reverse of the
            // order of this method's out parameters.
            result = update.GetProgress(out finishFlag, out percentage, out detailMessage, out message);
            // Any flag other than 1 counts as not finished; the method returns true in every case,
            // and a failure code travels only in result.
            finish = (finishFlag == 1);
            return true;
        }

        public override long PollingDlPortStatus()
        {
            try
            {
                return update.GetDeviceStatus();
            }
            catch (Exception ex)
            {
                lastErrMsg = ex.Message;
                return COMPWARE_METHOD_FAIL;
            }
        }

        public override void SetOption(List<ProductOptions> options)
        {
            // Each option is written as 1 or 0 on every call, so options missing from the list
            // clear earlier settings; ERASE_USER_DATA maps to ROM_SET_EXCLUDE_USER_DATA.
            update.SetParam(ROM_SET_BACKUP, options.Contains(ProductOptions.BACKUP_SETTINGS) ? 1 : 0);
            update.SetParam(ROM_SET_ERASE_FLASH, options.Contains(ProductOptions.ERASE_FLASH) ? 1 : 0);
            update.SetParam(ROM_SET_DBG_FATAL_ERR, options.Contains(ProductOptions.DEBUG_FATAL_ERROR) ? 1 : 0);
            update.SetParam(ROM_SET_EXCLUDE_USER_DATA, options.Contains(ProductOptions.ERASE_USER_DATA) ? 1 : 0);
            update.SetParam(ROM_SET_SKIP_PID_DATA, options.Contains(ProductOptions.SKIP_PID_DATA) ? 1 : 0);
        }

        public override bool HasOption(string imagePath, ProductOptions option)
        {
            // imagePath is not used here; NONE and SKIP_PID_DATA always give false, and the other
            // options follow the profile's OptionFilter flags.
            return (option == ProductOptions.BACKUP_SETTINGS && toolParam.Option.Backup)
                || (option == ProductOptions.ERASE_FLASH && toolParam.Option.EraseFlash)
                || (option == ProductOptions.DEBUG_FATAL_ERROR && toolParam.Option.FatalError)
                || (option == ProductOptions.ERASE_USER_DATA && toolParam.Option.EraseUserData);
        }
    }

    /// <summary>
    /// Handler for M0 images, through its own RomUpdate component.
    /// </summary>
    class ProductMar : ProductNxp
    {
        public ProductMar(ToolParam toolParam) : base(toolParam)
        {
        }
    }

    /// <summary>
    /// Handler for NVD images, through its own RomUpdate component.
    /// </summary>
    class ProductNvd : ProductNxp
    {
        public ProductNvd(ToolParam toolParam) : base(toolParam)
        {
        }
    }
}
