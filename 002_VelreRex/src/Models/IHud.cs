/*
 * Declares a Show overload with no message and one with a message, plus ShowToast and Dismiss.
 */
namespace Models{ 
public interface IHud
{
    void Show();
    void Show(string message);
    void ShowToast(string message);
    void Dismiss(); 
}
}
