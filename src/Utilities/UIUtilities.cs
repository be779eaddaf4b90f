/*
 * Shared helpers for callback-driven DevExpress pages. Most return strings in a "prefix|payload"
 * form, such as "error|message" or "script|javascript", to be set as a callback result, with
 * inserted text passed through JavaScriptStringEncode before it goes into script literals.
 * PerformCallback dispatches the close, dialogClose and dialogSave parameters to a control's
 * IBaseControl or IUserDialog members; the other helpers cover session checks, client IP lookup,
 * enum combos and grid errors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZALLAFEN.Core.Engine.UI;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxEditors;
using ZALLAFEN.DXWebForm.Engine.Interfaces;

namespace ZALLAFEN.DXWebForm.Engine.Utilities
{
    public class UIUtilities
    {
        /// <summary>
        /// Returns "error|" with the plain message, or, when the focus control has a non-empty
        /// client name, a script that alerts the encoded message and then focuses that control.
        /// Example: preString "Save failed" with no exception and no focus control gives
        /// "error|Save failed".
        /// </summary>
        public static string ShowError(string preString, Exception exc, ASPxEditBase focusControl)
        {
            string msg = BuildErrorMessage(preString, exc, s => s);
            string returnString = string.Format("error|{0}", msg);
            if (focusControl != null && focusControl.ClientInstanceName != null && !focusControl.ClientInstanceName.Equals(string.Empty))
            {
                string scriptMsg = BuildErrorMessage(preString, exc, s => HttpUtility.JavaScriptStringEncode(s));
                returnString = string.Format("script|alert('{0}');", scriptMsg);
                returnString += focusControl.ClientInstanceName + ".Focus()";
            }
            return returnString;
        }

        /// <summary>
        /// Appends the exception message and stack trace, and those of one inner exception, after
        /// the prefix; the literal backslash-n sequences read as line breaks once the text sits
        /// inside a JavaScript string literal.
        /// </summary>
        private static string BuildErrorMessage(string preString, Exception exc, Func<string, string> encode)
        {
            string msg = string.Empty;
            if (preString != null)
                msg += encode(preString);
            if (exc != null)
            {
                msg += " - " + encode(exc.Message);
                msg += "\\nStack Trace\\n" + encode(exc.StackTrace);
                if (exc.InnerException != null)
                {
                    msg += "\\nInner Exception:";
                    msg += "\\n" + encode(exc.InnerException.Message);
                    msg += "\\nStackTrace:";
                    msg += "\\n" + encode(exc.InnerException.StackTrace);
                }
                // Turns raw CRLF pairs, such as those in stack traces, into the same backslash-n
                // form; encoded text has no raw CRLF left to replace.
                msg = msg.Replace("\r\n", "\\n");
            }
            return msg;
        }

        /// <summary>
        /// Checks if a new session
        /// </summary>
        /// <param name="page">The current page</param>
        /// <param name="redirectUrl">Page to redirect to if a new session</param>
        /// <returns></returns>
        public static bool CheckPage(Page page, string redirectUrl)
        {
            // On a new session the page is sent to redirectUrl; otherwise false is returned and
            // nothing else happens.
            bool newSession = page.Session.IsNewSession;
            if (newSession)
            {
                // During a DevExpress callback the library's own callback redirect is used instead
                // of Response.Redirect.
                if (page.IsCallback)
                {
                    DevExpress.Web.ASPxClasses.ASPxWebControl.RedirectOnCallback(redirectUrl);
                }
                else
                {
                    page.Response.Redirect(redirectUrl);
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns a client handler that stops the server postback and instead sends parm as the
        /// callback parameter of the client object cbPanel, such as the "close" or "dialogSave"
        /// values PerformCallback recognises.
        /// </summary>
        public static string FormulateButtonEvent(string parm)
        {
            string retVal = "function(s, e)";
            retVal += "{e.processOnServer = false; cbPanel.PerformCallback('" + HttpUtility.JavaScriptStringEncode(parm) + "');}";
            return retVal;
        }

        public static string FormulatePopupClose(string parm)
        {
            // Writes the result into the parent window's hidden field under "PopupResult" before
            // hiding the popup, so the parent can read it after the dialog closes.
            string retVal = "script|window.parent.hdnField.Set('PopupResult', '" + HttpUtility.JavaScriptStringEncode(parm) + "');";
            retVal += "window.parent.popupWin.Hide();";
            return retVal;
        }

        public static string FormulateReAssignEvent()
        {
            string retVal = "function(s, e)";
            retVal += "{e.processOnServer = false;}";
            return retVal;
        }

        public static string FormulateViewAttachEvent(string attachUrl, string fileName, string mapName)
        {
            string retVal = "script|showWindow('" + HttpUtility.JavaScriptStringEncode(attachUrl) + "?type=downloadDirect&filename=" + HttpUtility.JavaScriptStringEncode(fileName) + "&mapName=" + HttpUtility.JavaScriptStringEncode(mapName) + "');";
            return retVal;
        }

        public static string FormulateNoteEvent(Page page, string noteType, string title, string subTitle, string content, bool enabled)
        {
            // The note body goes through session state under "NoteText" rather than the script;
            // only type, titles and the enabled flag, written as a lowercase JavaScript boolean,
            // go into the script call.
            page.Session["NoteText"] = content;
            string app = page.ResolveUrl("~/Forms/");
            string retVal = "script|ShowNote('" + HttpUtility.JavaScriptStringEncode(noteType) + "', '" + HttpUtility.JavaScriptStringEncode(title) + "', '" + HttpUtility.JavaScriptStringEncode(subTitle) + "'," + enabled.ToString().ToLower() + ");";
            return retVal;
        }

        /// <summary>
        /// Returns the IP Address of the client, taken from the first forwarded address when present
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetIPAddress(HttpContext context)
        {
            // With a forwarded-for list such as "a,b,c" the first entry "a" is returned; with no
            // header the direct remote address is used.
            string ipAddressList = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (!string.IsNullOrEmpty(ipAddressList))
            {
                string[] addresses = ipAddressList.Split(',');
                if (addresses.Length != 0)
                {
                    return addresses[0];
                }
            }
            return context.Request.ServerVariables["REMOTE_ADDR"];
        }

        /// <summary>
        /// Processes close, dialogClose and dialogSave actions from the callback function.
        /// </summary>
        public static void PerformCallback(object control, DevExpress.Web.ASPxCallback.CallbackEventArgs e)
        {
            // Each parameter is tested on its own; unknown parameters leave e.Result untouched,
            // and any exception, including a failed cast when the control lacks the needed
            // interface, becomes an error result.
            try 
            {
                if (e.Parameter.Equals("close")) // Process the Close button
                {
                    bool cancelStatus = ((IBaseControl)control).Cancel();
                    // When Cancel reports failure the result is left as it was and no close script
                    // is returned.
                    if (cancelStatus)
                    {
                        e.Result = "script|closeWindow('close');";
                    }
                }
                if (e.Parameter.Equals("dialogClose")) // Process the Close button
                {
                    bool cancelStatus = ((IBaseControl)control).Cancel();
                    if (cancelStatus)
                    {
                        e.Result = UIUtilities.FormulatePopupClose("");
                    }
                }
                if (e.Parameter.Equals("dialogSave")) // Process the Save button
                {
                    // The commit's returned string is passed through as the callback result
                    // unchanged.
                    e.Result = ((IUserDialog)control).Commit();
                }
            }
            catch (Exception exc)
            {
                e.Result = UIUtilities.ShowError("There was an error processing the update", exc, null);
            }
        }

        /// <summary>
        /// This function builds the enum values onto the supplied combobox
        /// </summary>
        /// <param name="source">ASPxComboBox onto which the enum values for the enum type will be added</param>
        /// <param name="enumType">Enum type from which the enum values are derived</param>
        /// <param name="initialValue">Initial value to be selected</param>
        public static void BuildCombo(ASPxComboBox source, Type enumType, Enum initialValue)
        {
            // -1 marks that initialValue matched no enum member.
            int initialIndex = -1;
            source.Items.Clear();
            Array enumSet = Enum.GetValues(enumType);
            string[] names = Enum.GetNames(enumType);
            for (int i = 0; i < names.Length; i++)
            {
                if (initialValue != null && initialValue.Equals(enumSet.GetValue(i)))
                {
                    initialIndex = i;
                }
                // Each item's text is the enum value's string form and its value the member name.
                source.Items.Add(new ListEditItem(Convert.ToString(enumSet.GetValue(i)), names[i]));
            }
            // With a null initialValue the selection is left as is; with a value that matches
            // nothing the combo is cleared.
            if (initialValue != null)
            {
                if (initialIndex == -1)
                {
                    source.Value = null;
                }
                else
                {
                    source.SelectedIndex = initialIndex;
                }
            }
        }
        /// <summary>
        /// This function adds an error to a dictionary object based on a grid column
        /// </summary>
        /// <param name="errors">Object with current set of errors</param>
        /// <param name="column">Column to add error to</param>
        /// <param name="errorText">Error text to associate with the column</param>
        public static void AddGridError(Dictionary<GridViewColumn, string> errors, GridViewColumn column, string errorText)
        {
            // Only the first error per column is kept; later ones for the same column are ignored.
            if (errors.ContainsKey(column))
            {
                return;
            }
            errors[column] = errorText;
        }

        
    }

}
