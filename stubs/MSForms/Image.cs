// Stand-in for Microsoft Forms 2.0's Image control (Microsoft.Vbe.Interop.Forms.Image, FM20.dll). The add-in names the
// type only, as the element type of a list (GenerateFormat.IntroButton) that nothing reads or fills, so no member is here.
namespace Microsoft.Vbe.Interop.Forms
{
    /// <summary>
    /// Declares no members, unlike the interop Image interface, which carries the control's
    /// properties.
    /// </summary>
    public interface Image
    {
    }
}
