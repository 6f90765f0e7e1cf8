// Stands in for the client's colour swatch: its colour is BackColour.
namespace Client.Controls
{
    public class DXColourControl : DXControl
    {
    }
}
