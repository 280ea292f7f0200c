/*
 * Declares handler signatures for page-changed and page-changing routed events.
 */
namespace CustomControls
{
    public delegate void PageChangedRouteEventHandler(object sender,PageChangedEventArgs e);

    public delegate void PageChangingRouteEventHandler(object sender, PageChangingEventArgs e); 
}
