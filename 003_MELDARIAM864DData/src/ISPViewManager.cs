/*
 * Groups a channel's kind and number with its box, sub and contents view models.
 */
namespace MELDARIA.M864D.Data
{
    public interface ISPViewManager
    {
        ChKind ChKind { get; }
        int Channel { get; }
        IBoxViewModel BoxViewModel { get; }
        ISubViewModel SubViewModel { get; }
        IContentsViewModel ContentsViewModel { get; }
    }
}
