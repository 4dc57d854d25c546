namespace braroMex.braroMexCore.UI.UserControls.UIComponents
{
    /// <summary>
    /// Whether an XPPanel shows its contents (Expanded) or only its caption bar (Collapsed).
    /// </summary>
    public enum XPPanelState
    {
        /// <summary>
        /// Expanded is 0, so an XPPanelState field that has not been assigned reads as Expanded.
        /// </summary>
        Expanded,
        Collapsed
    }

    /// <summary>
    /// Where an XPPanel takes its colours from: the Windows XP explorer-bar scheme, or the panel's own
    /// CaptionGradient, PanelGradient, OutlineColor and text colours (Custom).
    /// </summary>
    public enum XPPanelStyle
    {
        WindowsXP,
        Custom
    }

    /// <summary>
    /// Which corners of the caption bar are rounded with the panel's CurveRadius.
    /// </summary>
    public enum CornerType
    {
        /// <summary>
        /// None is 0, the default value.
        /// </summary>
        None,
        Top
    }
}
