/*
 * Exercises UIUtilities inside a minimal ASP.NET request. Dialog lets each test choose what Cancel
 * returns and what Commit does before PerformCallback runs. RunPage builds an HttpContext with a
 * session, makes it current and processes a LoadPage, whose OnLoad runs the test's code inside the
 * page lifecycle. ForwardedRequest supplies an X-Forwarded-For header and a remote address for
 * GetIPAddress. The remaining tests call the script builders, BuildCombo and AddGridError
 * directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI;
using DevExpress.Web.ASPxCallback;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using Xunit;
using ZALLAFEN.DXWebForm.Engine.Interfaces;
using ZALLAFEN.DXWebForm.Engine.Utilities;

namespace ZALLAFEN.DXWebForm.Engine.Tests
{
    public class UIUtilitiesTests
    {
        /// <summary>
        /// Commit calls OnCommit, so a test can make it return a string or throw.
        /// </summary>
        private class Dialog : IBaseControl, IUserDialog
        {
            public bool CancelResult;
            public Func<string> OnCommit;

            public void ShowUI()
            {
            }

            public bool Cancel()
            {
                return this.CancelResult;
            }

            public object[] CreateButtonPanel()
            {
                return null;
            }

            public void Callback(CallbackEventArgs e)
            {
                UIUtilities.PerformCallback(this, e);
            }

            public string Commit()
            {
                return this.OnCommit();
            }
        }

        /// <summary>
        /// Implements ICallbackEventHandler because a callback request whose __CALLBACKID is __Page
        /// has the page itself handle the callback event.
        /// </summary>
        private class LoadPage : Page, ICallbackEventHandler
        {
            public Action<Page> OnLoadCall;

            public void RaiseCallbackEvent(string eventArgument)
            {
            }

            public string GetCallbackResult()
            {
                return null;
            }

            /// <summary>
            /// Runs the test's action after base.OnLoad, when Session and the request are in place;
            /// OnLoadCall must be set, or this throws.
            /// </summary>
            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);
                this.OnLoadCall(this);
            }
        }

        /// <summary>
        /// Lets GetIPAddress be tried with and without an X-Forwarded-For header. A null
        /// forwardedFor sends no header, and the remote address is always 192.0.2.10.
        /// </summary>
        private class ForwardedRequest : SimpleWorkerRequest
        {
            private readonly string forwardedFor;

            public ForwardedRequest(string forwardedFor) : base("/", Path.GetTempPath(), "page.aspx", "", new StringWriter())
            {
                this.forwardedFor = forwardedFor;
            }

            public override string[][] GetUnknownRequestHeaders()
            {
                return this.forwardedFor == null ? new string[0][] : new[] { new[] { "X-Forwarded-For", this.forwardedFor } };
            }

            public override string GetRemoteAddress()
            {
                return "192.0.2.10";
            }
        }

        /// <summary>
        /// Runs a page request whose OnLoad calls load, as the page's own code would
        /// </summary>
        private static HttpContext RunPage(string query, bool newSession, Action<Page> load)
        {
            // HttpRuntime reads the application path and virtual path from these AppDomain keys,
            // so setting them lets the page run outside a hosted application.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // The query string is the page's request data. An empty __VIEWSTATE makes the page
            // take it as postback data, and __CALLBACKID=__Page then marks the request as a
            // callback.
            HttpContext context = new HttpContext(new HttpRequest("page.aspx", "http://localhost/page.aspx", query), new HttpResponse(new StringWriter()));
            // newSession sets IsNewSession, which decides the CheckPage cases; the session is
            // in-process with a 20-minute timeout.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("session", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, newSession, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // Made current because ASPxWebControl.RedirectOnCallback writes to
            // HttpContext.Current.Response.
            HttpContext.Current = context;
            new LoadPage { AppRelativeVirtualPath = "~/page.aspx", OnLoadCall = load }.ProcessRequest(context);
            return context;
        }

        [Fact]
        public void PerformCallbackAnswersEachAction()
        {
            Dialog dialog = new Dialog { CancelResult = true, OnCommit = () => "saved" };
            Func<string, string> call = parameter =>
            {
                CallbackEventArgs e = new CallbackEventArgs(parameter);
                dialog.Callback(e);
                return e.Result;
            };

            // With Cancel true, close answers with the closeWindow script, dialogClose with the
            // popup-close script for an empty result, and dialogSave with whatever Commit returns.
            Assert.Equal("script|closeWindow('close');", call("close"));
            Assert.Equal(UIUtilities.FormulatePopupClose(""), call("dialogClose"));
            Assert.Equal("saved", call("dialogSave"));
            dialog.CancelResult = false;
            Assert.Null(call("close"));
            Assert.Null(call("dialogClose"));
            // An exception from Commit becomes an error| result. It holds the message and a Stack
            // Trace section, each separated by the two characters backslash and n.
            dialog.OnCommit = () => { throw new InvalidOperationException("locked"); };
            Assert.StartsWith("error|There was an error processing the update - locked\\nStack Trace\\n", call("dialogSave"));
        }

        [Fact]
        public void ShowErrorReportsTheExceptionsAndFocusesTheControl()
        {
            Exception exc;
            try
            {
                throw new InvalidOperationException(@"no C:\tmp", new ArgumentException("inner"));
            }
            catch (Exception caught)
            {
                exc = caught;
            }

            // Without a ClientInstanceName the result is error| with the message unchanged,
            // followed by an Inner Exception section.
            string error = UIUtilities.ShowError("Save failed", exc, new ASPxTextBox());
            Assert.StartsWith(@"error|Save failed - no C:\tmp\nStack Trace\n", error);
            Assert.Contains("\\nInner Exception:\\ninner\\nStackTrace:\\n", error);

            // With a ClientInstanceName the text goes into an alert script. The backslash in
            // C:\tmp is doubled, and the script ends by focusing the control under that name.
            string script = UIUtilities.ShowError("Save failed", exc, new ASPxTextBox { ClientInstanceName = "txtName" });
            Assert.StartsWith(@"script|alert('Save failed - no C:\\tmp\nStack Trace\n", script);
            Assert.EndsWith("');txtName.Focus()", script);
        }

        [Fact]
        public void CheckPageRedirectsANewSession()
        {
            bool result = false;
            // A new session on a plain request returns true and answers 302 with a redirect to
            // /Login.aspx.
            HttpContext plain = RunPage("", true, page => result = UIUtilities.CheckPage(page, "/Login.aspx"));
            Assert.True(result);
            Assert.Equal(302, plain.Response.StatusCode);
            Assert.Equal("/Login.aspx", plain.Response.RedirectLocation);

            // On a callback in a new session the status stays 200, while RedirectLocation still
            // names /Login.aspx.
            HttpContext callback = RunPage("__VIEWSTATE=&__CALLBACKID=__Page&__CALLBACKPARAM=x", true, page => result = UIUtilities.CheckPage(page, "/Login.aspx"));
            Assert.True(result);
            Assert.Equal(200, callback.Response.StatusCode);
            Assert.Equal("/Login.aspx", callback.Response.RedirectLocation);

            // A session that is not new returns false and sets no redirect.
            HttpContext known = RunPage("", false, page => result = UIUtilities.CheckPage(page, "/Login.aspx"));
            Assert.False(result);
            Assert.Null(known.Response.RedirectLocation);
        }

        [Fact]
        public void ScriptBuildersEncodeWhatTheyAreGiven()
        {
            // Each quoted argument has every backslash doubled, so a\b is written as a\\b inside
            // the single-quoted script string.
            Assert.Equal("function(s, e){e.processOnServer = false; cbPanel.PerformCallback('a\\\\b');}", UIUtilities.FormulateButtonEvent(@"a\b"));
            Assert.Equal("script|window.parent.hdnField.Set('PopupResult', 'a\\\\b');window.parent.popupWin.Hide();", UIUtilities.FormulatePopupClose(@"a\b"));
            Assert.Equal("function(s, e){e.processOnServer = false;}", UIUtilities.FormulateReAssignEvent());
            Assert.Equal("script|showWindow('/Attach.aspx?type=downloadDirect&filename=my\\\\doc.pdf&mapName=map');", UIUtilities.FormulateViewAttachEvent("/Attach.aspx", @"my\doc.pdf", "map"));

            string note = null;
            // Runs inside a page request because the note text is kept in Session NoteText rather
            // than in the script; the last argument is written as false.
            HttpContext context = RunPage("", false, page => note = UIUtilities.FormulateNoteEvent(page, "memo", @"Bob\Al", "sub", "the text", false));
            Assert.Equal("script|ShowNote('memo', 'Bob\\\\Al', 'sub',false);", note);
            Assert.Equal("the text", context.Session["NoteText"]);
        }

        [Fact]
        public void GetIPAddressTakesTheFirstForwardedAddressElseTheRemoteOne()
        {
            // Only the first entry of a comma-separated X-Forwarded-For list is used; with no
            // header, the remote address is used.
            Assert.Equal("198.51.100.1", UIUtilities.GetIPAddress(new HttpContext(new ForwardedRequest("198.51.100.1,203.0.113.5"))));
            Assert.Equal("192.0.2.10", UIUtilities.GetIPAddress(new HttpContext(new ForwardedRequest(null))));
        }

        [Fact]
        public void BuildComboSelectsTheInitialValueAndNoneForAnUnknownOne()
        {
            ASPxComboBox combo = new ASPxComboBox();
            UIUtilities.BuildCombo(combo, typeof(DayOfWeek), DayOfWeek.Tuesday);
            Assert.Equal(7, combo.Items.Count);
            Assert.Equal("Tuesday", combo.Value);

            // 9 names no DayOfWeek member, so nothing is selected. The count stays 7, so
            // rebuilding replaces the items instead of adding to them.
            UIUtilities.BuildCombo(combo, typeof(DayOfWeek), (DayOfWeek)9);
            Assert.Equal(7, combo.Items.Count);
            Assert.Null(combo.Value);
        }

        [Fact]
        public void AddGridErrorKeepsAColumnsFirstError()
        {
            Dictionary<GridViewColumn, string> errors = new Dictionary<GridViewColumn, string>();
            GridViewColumn column = new GridViewDataColumn();
            // A second error for the same column leaves the first message in place.
            UIUtilities.AddGridError(errors, column, "first");
            UIUtilities.AddGridError(errors, column, "second");
            Assert.Equal("first", errors[column]);
        }
    }
}
