/*
 * Wizard pages validate on the server, then judge the returned string.
 */
namespace ZALLAFEN.DXWebForm.Engine.Interfaces
{
    public interface IWizardDialog
    {
        string ServerValidate();
        bool IsValid(string returnString);
    }
}
