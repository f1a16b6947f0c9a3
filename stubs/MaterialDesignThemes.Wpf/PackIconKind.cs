// Stand-in for MaterialDesignThemes.Wpf (not its maker's code): the icon names that the add-in uses.
namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        CheckCircle,
        CircleSlice1,
        CircleSlice2,
        CircleSlice3,
        CircleSlice4,
        CircleSlice5,
        CircleSlice6,
        CircleSlice7,
        CircleSlice8,
        CloseCircle,
        ExclamationThick,
        Help,
        InfinityCircle,
        Lifebuoy,
        Number0Circle,
        Number1Circle,
        Number2Circle,
        Number3Circle,
        Number4Circle,
        Number5Circle,
        Number6Circle,
        Number7Circle,
        Number8Circle,
        Number9Circle,
        QuestionMark,
        QuestionMarkCircle,
        TextBoxOutline,
        Warning,
    }
}
