// Stands in for Fingers gestures (DigitalRubyShared): the scripts only import it.
namespace DigitalRubyShared
{
    public class GestureRecognizer
    {
    }
}
