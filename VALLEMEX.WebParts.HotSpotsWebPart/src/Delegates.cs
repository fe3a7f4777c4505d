/*
 * Two event-handler delegate shapes that both carry a SelectedColorEventArgs with the sender.
 */
namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public delegate void SelectedColorChangedHandler(object sender, SelectedColorEventArgs e);

    public delegate void SelectedColorChangingHandler(object sender, SelectedColorEventArgs e);
}
