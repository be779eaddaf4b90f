namespace ZALLAFEN.Core.Engine.UI
{
    /// <summary>
    /// One entry of a combo box: Value is the combo's ValueField, Description its TextField
    /// </summary>
    public class ComboBoxItem
    {
        public string Value { get; set; }
        public string Description { get; set; }
    }
}
