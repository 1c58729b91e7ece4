/*
 * Three Prism events, each passing one TestResult; separate types keep their subscribers apart.
 */
using Prism.Events;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Events
{
    public class OpenResultPresenterEvent : PubSubEvent<TestResult> { }
    public class ChangeResultStaticPresenterEvent : PubSubEvent<TestResult> { }
    public class OpenStaticPresenterEvent : PubSubEvent<TestResult> { }
}
