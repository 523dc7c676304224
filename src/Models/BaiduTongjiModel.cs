/*
 * Page model for the statistics views that adds a GetLang helper resolving BaiduTongji_-prefixed
 * keys with the site's current language settings.
 */
namespace Lanravia.Models
{
    public class BaiduTongjiModel : ManagerDefaultController.PublicModel
    {
        public string GetLang(string defaultStr)
        {
            return LangHelper.GetLang(WebInfo.Language, "Manager_Main_UI", "BaiduTongji_" + defaultStr, defaultStr, WebInfo.MainTranslate);
        }
        public BaiduTongjiModel(WebInfo w) : base(w)
        { }

        public BaiduTongjiModel(WebInfo w, string title, string key = "", string des = "") : base(w, title, key, des)
        { }
    }
}
