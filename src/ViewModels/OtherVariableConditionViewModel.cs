/*
 * A typeless condition entry in the "Other variable" group, placed after all other groups.
 */
namespace FileJuggler.ViewModels
{
    public class OtherVariableConditionViewModel : RegisteredClassViewModel
    {
        public OtherVariableConditionViewModel(string name)
            : base(null, name, "Other variable", int.MaxValue)
        {
            GroupOrder = int.MaxValue; 
        }
    }
}
