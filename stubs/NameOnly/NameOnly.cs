// Stand-in for SRDebugger, CircularBuffer, the IRC client, DOTween and FancyScrollView: the game's files
// name these types and namespaces but call nothing on them.
namespace SRDebugger
{
    public class BugReport
    {
    }
}

namespace SRDebugger.Internal
{
    public class OptionDefinition
    {
    }
}

namespace SRDebugger.Services
{
    public class ConsoleEntry
    {
    }
}

namespace CircularBuffer
{
    public class CircularBuffer<T>
    {
    }
}

namespace Irc
{
    public class ChannelMessageEventArgs
    {
    }

    public class UserJoinedEventArgs
    {
    }

    public class UserLeftEventArgs
    {
    }
}

namespace DG.Tweening
{
}

namespace FancyScrollView
{
}
