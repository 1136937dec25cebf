namespace SBASBase
{
}
