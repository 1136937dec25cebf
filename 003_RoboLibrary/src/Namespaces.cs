namespace RoboLibrary.Windows
{
}

namespace RoboLibrary.Receipt
{
}

namespace RoboLibrary.Expressions
{
}

namespace RoboLibrary.Schedule.Impl
{
}
