public class CheckInternetConnectionPopup : AnimatedPopup
{
}
