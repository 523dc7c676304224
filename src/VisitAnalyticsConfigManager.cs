/*
 * Manages the single visit analytics configuration record. It reads the record through a cache,
 * falling back to a default with every switch off. It builds the settings form, whose fields
 * depend on the chosen Baidu account mode, and decides which request URLs to skip by suffix.
 * InsertOrUpdate validates with that same form validator, adds its own cross-field checks, then
 * either inserts a new record or copies the form fields onto the stored one. After a successful
 * write it clears every cache key prefixed with Command and resets the Baidu Tongji service. The
 * cached suffix list is derived from the cached config, so both are cleared together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanravia.Enum;

namespace Lanravia
{
    public class VisitAnalyticsConfigManager
    {
        /// <summary>
        /// Prefix for every cache key used here and the name on each result; RemoveCache clears by
        /// this prefix, so a new cache key must start with it to be dropped on save.
        /// </summary>
        private static string Command = "VisitAnalyticsConfig";

        public static Models.VisitAnalyticsConfig GetConfigByCache()
        {

            // Whatever the factory returns, the stored record's clone or the default, is handed to
            // GetOrSet under this key.
            return CacheHelper.GetOrSet(Command + "_Cache_", () =>
             {
                 var model = GetModelbyAsc();
                 if (model != null)
                 {
                     return model.Clone();
                 }
                 else
                 {
                     // Default when no record exists: no account mode, nothing shown on the
                     // dashboard, page, API and illegal-request logging off, and no excluded
                     // suffixes.
                     return new Models.VisitAnalyticsConfig()
                     {
                         BaiduAccountMode = Enum.BaiduTongjiAccountMode.未设置,
                         SystemShowTongji = Enum.SystemShowTongjiMode.不显示,
                         EnableLogPages = false,
                         EnableLogApis = false,
                         LogIllegalAccess = false,
                         ExcludeSuffixNames = "",
                     };
                 }
             });
        }

        /// <summary>
        /// 是否拒绝统计该请求
        /// </summary>
        public static bool IsRefuseToRecord(string pageUrl)
        {
            // pageUrl must not be null; trimming and lowercasing make the match ignore case and
            // surrounding spaces.
            pageUrl = pageUrl.Trim().ToLower();
            // The configured text is lowercased, split one suffix per line, trimmed, deduplicated
            // and stripped of blanks, e.g. "JPG\n css \n\njpg" becomes [jpg, css]; Trim also
            // removes the \r of Windows line endings.
            var excludeSuffixes = CacheHelper.GetOrSet<IList<string>>(Command + "_Cache_ExcludeSuffixNames", () =>
            {
                return (GetConfigByCache().ExcludeSuffixNames ?? "")
                .ToLower().Split('\n')
                .Select(x => x.Trim())
                .Distinct()
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .ToList();
            });
            // With [jpg, css], "/a/logo.jpg" is refused but "/a/jpg" is not, because a dot must
            // precede the suffix; a query string stays in the compared text, so "/a.css?v=1" is
            // recorded.
            return excludeSuffixes.FirstOrDefault(x => pageUrl.EndsWith("." + x)) != null;
        }

        private static Dictionary<string, string> GetBaiduAccountModeList()
        {
            // Radio-button options whose key and text are the same string, taken from each entry's
            // Value.
            return EnumExtensions.GetValueEnumList(Enum.BaiduTongjiAccountMode.未设置).ToDictionary(m => m.Value.ToString(), m => m.Value.ToString());
        }

        private static Dictionary<string, string> GetSystemShowTongjiModeList()
        {
            return EnumExtensions.GetValueEnumList(Enum.SystemShowTongjiMode.不显示).ToDictionary(m => m.Value.ToString(), m => m.Value.ToString());
        }

        public static UIContextBase.FormValidator GetFormValidator(Enum.BaiduTongjiAccountMode baiduMode, string groupName)
        {
            // The validator name includes the mode's integer value, e.g. a mode valued 2 gives
            // "VisitAnalyticsConfig_GetFormValidator_2", so each field set has its own name.
            var validator = UIContextBase.SimpleFormValidator("基本设置", Command + "_GetFormValidator_" + ((int)baiduMode).ToString()).SetGroup(groupName);

            validator.AddFormValidatorItem(op =>
           {
               // The account-mode selector is added before any mode-specific field, whatever mode
               // is passed.
               op.Creat<Models.VisitAnalyticsConfig>("百度账号类型", m => m.BaiduAccountMode, DoNetControl.RadioButtonList).SetDefaultValue("").SetParam(GetBaiduAccountModeList())
               .SetOnShow("请选择所使用的百度账号类型", "请选择所使用的百度账号类型", "请选择所使用的百度账号类型").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", int.MaxValue.ToString(), "请选择所使用的百度账号类型"));
           });

            // Only the fields for the passed mode are added; 未设置 or any other value adds none,
            // leaving the mode selector plus the common settings below.
            if (baiduMode == Enum.BaiduTongjiAccountMode.百度账号30天手动更新Token)
            {
                validator.AddFormValidatorItem(op =>
                {
                    // Personal token mode asks only for the access token and the site ID, besides
                    // the tips row.
                    op.Creat<Models.VisitAnalyticsConfig>("Access Token", m => m.AccessToken).SetDefaultValue("").SetOnShow("请输入Access Token，前往百度统计控制台->数据管理->数据API获取", "请输入Access Token", "请输入Access Token").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "1000", "Token/Secret Key请输入1000字符以内"));
                }).AddFormValidatorItem(op =>
                {
                    // The tips row is created by name rather than from a model property and
                    // carries the link text as its default value.
                    op.Creat("说明", "AccessTokenTips", DoNetControl.LabelAndHidden).SetDefaultValue("前往百度统计控制台->数据管理-><a href=\"https://tongji.baidu.com/main/data/self/home/dataapi\" style=\"color:red;\" target=\"_blank\">数据API</a>获取").SetOnShow("请前往获取Access Token", "请前往获取Access Token");
                }).AddFormValidatorItem(op =>
                 {
                     op.Creat<Models.VisitAnalyticsConfig>("网站ID", m => m.SiteID).SetDefaultValue("").SetOnShow("请输入网站ID", "请输入网站ID").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "50", "网站ID请输入50字符以内"));
                 });
            }
            else if (baiduMode == Enum.BaiduTongjiAccountMode.百度商业账号30天手动更新Token)
            {
                // Commercial token mode adds a username to the token and site ID fields.
                validator.AddFormValidatorItem(op =>
                {
                    op.Creat<Models.VisitAnalyticsConfig>("用户名", m => m.Username).SetDefaultValue("").SetOnShow("请输入百度商业账号用户名", "请输入百度商业账号用户名", "请输入百度商业账号用户名").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "200", "百度商业账号用户名请输入200字符以内"));
                }).AddFormValidatorItem(op =>
                {
                    op.Creat<Models.VisitAnalyticsConfig>("Access Token", m => m.AccessToken).SetDefaultValue("").SetOnShow("请输入Access Token，前往百度统计控制台->数据管理->数据API获取", "请输入Access Token", "请输入Access Token").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "1000", "Token/Secret Key请输入1000字符以内"));
                }).AddFormValidatorItem(op =>
                {
                    op.Creat("说明", "AccessTokenTips", DoNetControl.LabelAndHidden).SetDefaultValue("前往百度统计控制台->数据管理-><a href=\"https://tongji.baidu.com/main/data/self/home/dataapi\" style=\"color:red;\" target=\"_blank\">数据API</a>获取").SetOnShow("请前往获取Access Token", "请前往获取Access Token");
                }).AddFormValidatorItem(op =>
                {
                    op.Creat<Models.VisitAnalyticsConfig>("网站ID", m => m.SiteID).SetDefaultValue("").SetOnShow("请输入网站ID", "请输入网站ID").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "50", "网站ID请输入50字符以内"));
                });
            }
            else if (baiduMode == Enum.BaiduTongjiAccountMode.百度商业账号开发者)
            {
                // Commercial developer mode has the most fields: username, promotion account ID,
                // AppId, Secret Key, access token, refresh token and site ID.
                validator.AddFormValidatorItem(op =>
                {
                    op.Creat<Models.VisitAnalyticsConfig>("用户名", m => m.Username).SetDefaultValue("").SetOnShow("请输入百度商业账号用户名", "请输入百度商业账号用户名", "请输入百度商业账号用户名").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "200", "百度商业账号用户名请输入200字符以内"));
                }).AddFormValidatorItem(op =>
                {
                    op.Creat<Models.VisitAnalyticsConfig>("推广账号ID", m => m.UserId).SetDefaultValue("").SetOnShow("请输入推广账号ID", "请输入推广账号ID", "请输入推广账号ID").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "200", "推广账号ID请输入200字符以内"));
                }).AddFormValidatorItem(op =>
                {
                    op.Creat<Models.VisitAnalyticsConfig>("AppId", m => m.AppId).SetDefaultValue("").SetOnShow("请输入AppId", "请输入AppId", "请输入AppId").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "200", "AppId请输入200字符以内"));
                }).AddFormValidatorItem(op =>
                {
                    op.Creat<Models.VisitAnalyticsConfig>("Secret Key", m => m.SecretKey).SetDefaultValue("").SetOnShow("请输入Secret Key", "请输入Secret Key", "请输入Secret Key").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "200", "Secret Key请输入200字符以内"));
                }).AddFormValidatorItem(op =>
                {
                    op.Creat<Models.VisitAnalyticsConfig>("Access Token", m => m.AccessToken).SetDefaultValue("").SetOnShow("请输入Access Token，前往百度统计控制台->数据管理->数据API获取", "请输入Access Token", "请输入Access Token").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "1000", "Token/Secret Key请输入1000字符以内"));
                }).AddFormValidatorItem(op =>
                {
                    op.Creat("说明", "AccessTokenTips", DoNetControl.LabelAndHidden).SetDefaultValue("前往百度统计控制台->数据管理-><a href=\"https://tongji.baidu.com/main/data/self/home/dataapi\" style=\"color:red;\" target=\"_blank\">数据API</a>获取").SetOnShow("请前往获取Access Token", "请前往获取Access Token");
                }).AddFormValidatorItem(op =>
                {
                    op.Creat<Models.VisitAnalyticsConfig>("Refresh Token", m => m.RefreshToken).SetDefaultValue("").SetOnShow("请输入Refresh Token", "请输入Refresh Token", "请输入Refresh Token").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "1000", "Refresh Token请输入1000字符以内"));
                }).AddFormValidatorItem(op =>
                {
                    op.Creat<Models.VisitAnalyticsConfig>("网站ID", m => m.SiteID).SetDefaultValue("").SetOnShow("请输入网站ID", "请输入网站ID").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "50", "网站ID请输入50字符以内"));
                });
            }
            else if (baiduMode == Enum.BaiduTongjiAccountMode.百度账号开发者)
            {
                validator.AddFormValidatorItem(op =>
               {
                   // Here the field labelled API Key is bound to the AppId property, the same
                   // property the commercial developer form labels AppId.
                   op.Creat<Models.VisitAnalyticsConfig>("API Key", m => m.AppId).SetDefaultValue("").SetOnShow("请输入API Key", "请输入API Key", "请输入API Key").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "200", "API Key请输入200字符以内"));
               }).AddFormValidatorItem(op =>
               {
                   op.Creat<Models.VisitAnalyticsConfig>("Secret Key", m => m.SecretKey).SetDefaultValue("").SetOnShow("请输入Secret Key", "请输入Secret Key", "请输入Secret Key").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "200", "Secret Key请输入200字符以内"));
               }).AddFormValidatorItem(op =>
               {
                   op.Creat<Models.VisitAnalyticsConfig>("Access Token", m => m.AccessToken).SetDefaultValue("").SetOnShow("请输入Access Token，前往百度统计控制台->数据管理->数据API获取", "请输入Access Token", "请输入Access Token").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "1000", "Token/Secret Key请输入1000字符以内"));
               }).AddFormValidatorItem(op =>
               {
                   op.Creat<Models.VisitAnalyticsConfig>("Refresh Token", m => m.RefreshToken).SetDefaultValue("").SetOnShow("请输入Refresh Token", "请输入Refresh Token", "请输入Refresh Token").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "1000", "Refresh Token请输入1000字符以内"));
               }).AddFormValidatorItem(op =>
               {
                   op.Creat("说明", "AccessTokenTips", DoNetControl.LabelAndHidden).SetDefaultValue("前往百度统计控制台->数据管理-><a href=\"https://tongji.baidu.com/main/data/self/home/dataapi\" style=\"color:red;\" target=\"_blank\">数据API</a>获取").SetOnShow("请前往获取Access Token", "请前往获取Access Token");
               }).AddFormValidatorItem(op =>
               {
                   op.Creat<Models.VisitAnalyticsConfig>("网站ID", m => m.SiteID).SetDefaultValue("").SetOnShow("请输入网站ID", "请输入网站ID").SetInputValidator(new InputValidator(FormValidType.NonNull, "0", "50", "网站ID请输入50字符以内"));
               });
            }

            // Common settings added after the mode-specific fields for every mode.
            validator.AddFormValidatorItem(op =>
            {
                op.Creat<Models.VisitAnalyticsConfig>("后台首页统计", m => m.SystemShowTongji, DoNetControl.RadioButtonList)
                .SetDefaultValue("").SetParam(GetSystemShowTongjiModeList())
                .SetOnShow("请选择后台首页显示的统计数据", "请选择后台首页显示的统计数据", "请选择后台首页显示的统计数据")
                .SetInputValidator(new InputValidator(FormValidType.NonNull, "0", int.MaxValue.ToString(), "请选择后台首页显示的统计数据"));
            }).AddFormValidatorItem(op =>
            {
                op.Creat<Models.VisitAnalyticsConfig>("记录页面日志", m => m.EnableLogPages, DoNetControl.SwitchWhiteCheckbox)
                   .SetDefaultValue("").SetOnShow("启用记录|关闭记录", "请选择是否启用记录页面访问日志", "");
            }).AddFormValidatorItem(op =>
            {
                op.Creat<Models.VisitAnalyticsConfig>("记录API日志", m => m.EnableLogApis, DoNetControl.SwitchWhiteCheckbox)
                    .SetDefaultValue("").SetOnShow("启用记录|关闭记录", "请选择是否独立记录API日志", "");
            }).AddFormValidatorItem(op =>
            {
                op.Creat<Models.VisitAnalyticsConfig>("记录非法请求", m => m.LogIllegalAccess, DoNetControl.SwitchWhiteCheckbox)
                    .SetDefaultValue("").SetOnShow("记录非法请求|仅记录合法请求", "请选择是否记录非法请求,如开启此项，所有404请求都会被记录", "");
            }).AddFormValidatorItem(op =>
            {
                // SaveDays must convert to an integer from 0 to long.MaxValue;
                // VisitAnalyticsClearTask subtracts it from today's date to get its cleanup
                // cutoff.
                op.Creat<Models.VisitAnalyticsConfig>("记录保存时间", m => m.SaveDays, DoNetControl.TextBox)
                    .SetDefaultValue("").SetOnShow("请输入记录保存的时间，超过该时间的访问记录会被清除", "请输入记录保存的时间，超过该时间的访问记录会被清除", "请输入记录保存的时间，超过该时间的访问记录会被清除")
                    .SetInputValidator(new InputValidator(FormValidType.NotConvertErrorInt, "0", long.MaxValue.ToString(), "请输入[0-" + long.MaxValue.ToString() + "]之间的数字"));
            }).AddFormValidatorItem(op =>
            {
                // One suffix per line without the dot; IsRefuseToRecord adds the dot when
                // matching.
                op.Creat<Models.VisitAnalyticsConfig>("排除后缀名", m => m.ExcludeSuffixNames, DoNetControl.TextAreaText)
                    .SetDefaultValue("").SetOnShow("请输入要排除记录统计的后缀名，每行一个，不需要输入小数点", "请输入要排除记录统计的后缀名，每行一个，不需要输入小数点", "");
            });

            return validator;
        }

        public static ResultModel InsertOrUpdate(Models.VisitAnalyticsConfig model)
        {
            // Starts as a failure tagged with Command; each check below overwrites it with its own
            // code.
            var result = new ResultModel(Command, 0, false);
            if (model == null)
            {
                result.Set(false, 1000, "获取信息失败！");
                return result;
            }
            // The validator for the model's own mode is used, so only the fields that mode's form
            // shows are checked by it.
            result = GetFormValidator(model.BaiduAccountMode, "1").Check(model);
            if (result.success)
            {
                result.Set(Command);

                // Both commercial modes need a username (1050) and an access token (1051), checked
                // after form validation.
                if ((model.BaiduAccountMode == Enum.BaiduTongjiAccountMode.百度商业账号30天手动更新Token
                    || model.BaiduAccountMode == Enum.BaiduTongjiAccountMode.百度商业账号开发者)
                    && string.IsNullOrWhiteSpace(model.Username))
                {
                    result.Set(false, 1050, "请输入百度商业账号用户名");
                    return result;
                }
                if ((model.BaiduAccountMode == Enum.BaiduTongjiAccountMode.百度商业账号30天手动更新Token
                    || model.BaiduAccountMode == Enum.BaiduTongjiAccountMode.百度商业账号开发者)
                    && string.IsNullOrWhiteSpace(model.AccessToken))
                {
                    result.Set(false, 1051, "请输入百度商业账号Access Token");
                    return result;
                }
                // Developer credentials are all or nothing: once any of AppId, SecretKey or
                // RefreshToken has text, UserId and all three must be filled, else 1052. With all
                // three blank, the token alone passes.
                if (model.BaiduAccountMode == Enum.BaiduTongjiAccountMode.百度商业账号开发者
                    && !string.IsNullOrWhiteSpace(model.AppId + model.SecretKey + model.RefreshToken))
                {
                    if (string.IsNullOrWhiteSpace(model.UserId)
                   || string.IsNullOrWhiteSpace(model.AppId) || string.IsNullOrWhiteSpace(model.SecretKey) || string.IsNullOrWhiteSpace(model.RefreshToken))
                    {
                        result.Set(false, 1052, "请输入百度商业账号的推广账号ID、AppId、Secret Key、Refresh Token");
                        return result;
                    }
                }

                if ((model.BaiduAccountMode == Enum.BaiduTongjiAccountMode.百度账号30天手动更新Token
                    || model.BaiduAccountMode == Enum.BaiduTongjiAccountMode.百度账号开发者)
                    && string.IsNullOrWhiteSpace(model.AccessToken))
                {
                    result.Set(false, 1060, "请输入百度账号Access Token");
                    return result;
                }
                // Same rule for personal developer mode, but Username also triggers the check
                // without being required, so filling only Username fails with 1061.
                if (model.BaiduAccountMode == Enum.BaiduTongjiAccountMode.百度账号开发者
                    && !string.IsNullOrWhiteSpace(model.Username + model.AppId + model.SecretKey + model.RefreshToken))
                {
                    if (string.IsNullOrWhiteSpace(model.AppId) || string.IsNullOrWhiteSpace(model.SecretKey) || string.IsNullOrWhiteSpace(model.RefreshToken))
                    {
                        result.Set(false, 1061, "请输入百度账号API Key、Secret Key、Refresh Token");
                        return result;
                    }
                }

                // With no stored record the model is inserted with equal add and update stamps;
                // otherwise only the update stamps change on the stored entity.
                Models.VisitAnalyticsConfig entity = GetModelbyAsc();
                if (entity == null)
                {
                    model.AddTime = TimeHelper.Now;
                    model.AddIP = IPUrlHelper.GetIP();
                    model.UpdateTime = model.AddTime;
                    model.UpdateIP = model.AddIP;
                    // The insert's return is taken as the new ID; zero or less counts as failure
                    // and leaves the cache untouched.
                    model.ID = DAL.VisitAnalyticsConfigServices.Insert(model);
                    if (model.ID > 0)
                    {
                        // Clearing after a successful write stops GetConfigByCache and the suffix
                        // list from serving the old values.
                        RemoveCache();
                        result.Set(true, 1002, "操作成功！", model);
                    }
                    else
                    {
                        result.Set(false, 1003, "操作失败！");
                    }
                }
                else
                {
                    // The copy is given the field list of the model's current mode, which holds
                    // the mode selector, that mode's fields and the common settings.
                    UI.SetChangeValue(entity, model, GetFormValidator(model.BaiduAccountMode, "1").GetFormValidatorItemArray());
                    entity.UpdateTime = TimeHelper.Now;
                    entity.UpdateIP = IPUrlHelper.GetIP();
                    if (DAL.VisitAnalyticsConfigServices.Update(entity))
                    {
                        RemoveCache();
                        result.Set(true, 2001, "操作成功！", entity);
                    }
                    else
                    {
                        result.Set(false, 2002, "操作失败！");
                    }
                }
            }
            return result;
        }

        private static void RemoveCache()
        {
            // Clears cache entries by the Command prefix, covering both the config and the suffix
            // list, then resets the Baidu Tongji service.
            CacheHelper.RemoveStart(Command);
            BaiduTongjiHelper.ResetBaiduTongjiService();
        }

        public static Models.VisitAnalyticsConfig GetModelbyId(long ID)
        {
            return DAL.VisitAnalyticsConfigServices.GetModelbyId(ID);
        }
        /// <summary>
        /// Returns the first element of the list the data service gives, or null when that list is
        /// null or empty; InsertOrUpdate and the cache both rely on it to find the config record.
        /// </summary>
        public static Models.VisitAnalyticsConfig GetModelbyAsc()
        {
            var list = MySystemData.MySystemDataServiceBase<Models.VisitAnalyticsConfig>.GetAllList(1, null, model => model.ID, false);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }
    }
}
