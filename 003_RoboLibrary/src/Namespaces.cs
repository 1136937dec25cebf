namespace RoboLibrary.Windows
{
}
