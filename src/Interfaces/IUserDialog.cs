namespace ZALLAFEN.DXWebForm.Engine.Interfaces
{
    public interface IUserDialog
    {
        /// <summary>
        /// This function is called when the user is committing the transaction (OK).
        /// This function should be limited to only the UI bound operations.  
        /// </summary>
        string Commit();
    }
}
