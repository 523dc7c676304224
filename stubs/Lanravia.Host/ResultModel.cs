// Stand-in for the absent CMS framework that loads the module: result object of every manager and API call.

namespace Lanravia
{
    /// <summary>Outcome of a manager or API call: which command, whether it succeeded, a numeric code, a message and any content.</summary>
    public class ResultModel
    {
        public ResultModel(string command, int code = 0, bool success = false)
        {
            this.command = command;
            this.code = code;
            this.success = success;
            showMessage = "";
        }
        public string command;
        public int code;
        public bool success;
        public object content;
        public string showMessage;

        public ResultModel Set(bool success, int code, string showMessage, object content = null)
        {
            this.success = success;
            this.code = code;
            this.showMessage = showMessage;
            this.content = content;
            return this;
        }

        /// <summary>Names the command the result belongs to (e.g. after taking over a validator's result).</summary>
        public ResultModel Set(string command)
        {
            this.command = command;
            return this;
        }

        /// <summary>Marks the result for the language of the current post. The stand-in site has one language, so the message stays as it is.</summary>
        public ResultModel SetCurrentPostLang() { return this; }
    }
}
