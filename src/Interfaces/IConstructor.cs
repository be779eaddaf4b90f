namespace ZALLAFEN.DXWebForm.Engine.Interfaces
{
    /// <summary>
    /// SetupObject suits one-time setup. ReSetupObject may run on every request, so it must give
    /// the same result when repeated and must check for postback itself.
    /// </summary>
    public interface IConstructor
    {
        /// <summary>
        /// This function is called when the object is first created allowing the
        /// object to perform any UI setup that has not be included in the query
        /// class
        /// </summary>
        void SetupObject(object[] args);

        /// <summary>
        /// This function is called when the object is refreshed allowing the
        /// object to perform any UI setup.  This will be called for both the initial 
        /// page load and for the postback so be careful to differentiate even if the
        /// object does not process postbacks. 
        ///
        /// NOTE: This function does not include any original query class
        /// </summary>
        void ReSetupObject(object[] args);
    }
}
