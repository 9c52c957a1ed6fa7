/*
 * Declares a screen size query that returns string key and value pairs, and a rooted check.
 */
using System.Collections.Generic;

namespace VelreRex
{
    public interface IDevice
    {
        Dictionary<string, string> GetScreenSize();
        bool IsRooted();
    }
}
