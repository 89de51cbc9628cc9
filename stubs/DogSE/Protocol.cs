// Stand-in for the DogSE framework (DogSE.Client.Core.Protocol), written from the project's callers:
// the text shown for a result value returned by the server.
using System;
using System.ComponentModel;

namespace DogSE.Client.Core.Protocol
{
    /// <summary>
    /// Describes a result enum value; read like any DescriptionAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NetReturnDescriptionAttribute : DescriptionAttribute
    {
        public NetReturnDescriptionAttribute(string description)
            : base(description)
        {
        }
    }
}
