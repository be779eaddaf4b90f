using DevExpress.Web.ASPxCallback;

namespace ZALLAFEN.DXWebForm.Engine.Interfaces
{
    /// <summary>
    /// PerformCallback casts controls to this type for "close" and "dialogClose"; when Cancel
    /// returns false, the callback result is left unset and the window stays open.
    /// </summary>
    public interface IBaseControl
    {
        /// <summary>
        /// This function is called to perform any UI processing desproved in the
        /// query classes
        /// </summary>
        void ShowUI();

        /// <summary>
        /// This function is called when the user has clicked the cancel button
        /// This is used to terminate any transactions in progress so that
        /// they do not cause locks
        /// </summary>
        /// <returns>Indicate if the cancel process was succesfull indicated</returns>
        bool Cancel();
        object[] CreateButtonPanel();
        void Callback(CallbackEventArgs e);

    }
}
