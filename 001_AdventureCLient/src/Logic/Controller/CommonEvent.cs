/*
 * Generic event arguments that carry one result, which only code in the assembly can set.
 */
namespace Adventure.Client.Logic.Controller
{
    public class CommonEvent<T> : System.EventArgs
    {
        public T Result { get; internal set; }
    }
}
