// Stand-in for the language resources of the LED support library (SupportData.LanguageResource).
// Its callers only import the namespace; the strings they show come from the program's own
// resources.
namespace SupportData.LanguageResource
{
    public static class LanguageText
    {
    }
}
