/*
 * Declares one parameterless callback, OnClosing, for implementers to run their closing work.
 */
namespace Telrovik.Agents.AutoImport.Common
{
    internal interface IHandlesClosing
    {
        void OnClosing();
    }
}
