/*
 * Works out the licence state by reading a registered user ID and product number and accepting
 * Product when both are non-empty and pass KeyConfirm; only if that fails does it ask the trial
 * check, and any other outcome falls back to Expiration. HasLicense and IsProductMode are thin
 * predicates over that result, and each call repeats the whole check.
 */
using System;
using DalreRo;

namespace CyriNiaReportLib
{
    public class LicenseCheck
    {
        public enum LicenseType
        {
            Product,
            Trial,
            Expiration,
        }

        public static bool HasLicense()
        {
            LicenseCheck.LicenseType lt = LicenseCheck.GetLicenseType();
            return lt == LicenseCheck.LicenseType.Product ||
                   lt == LicenseCheck.LicenseType.Trial;
        }
        public static bool IsProductMode()
        {
            return GetLicenseType() == LicenseType.Product;
        }
        public static LicenseType GetLicenseType()
        {
            LicenseType lt = LicenseType.Expiration;

            // ユーザー ID と製品番号を読み込む
            string user_id = "";
            string product_num = "";
            bool read_is_success = UserIdAndNumber.ReadRegisteredUserIdAndNumber(ref user_id, ref product_num);
            if (read_is_success)
            {
                // 正しい組み合わせの時
                if (    !String.IsNullOrEmpty(user_id)
                    &&  !String.IsNullOrEmpty(product_num)
                    && UserIdAndNumber.KeyConfirm(user_id, product_num))
                {
                    lt = LicenseType.Product;
                }
            }

            // The trial check runs only when the product key did not validate, so a valid product
            // key always wins over an active trial.
            if (lt == LicenseType.Expiration)
            {
                WrapCTrailCheck wctc = new WrapCTrailCheck();
                if (wctc.CheckTrial())
                {
                    lt = LicenseType.Trial;
                }
            }

            return lt;
        }
    }
}
