/*
 * Exposes a single standard EventHandler event, CloseHandler, that subscribers can attach to.
 */
using System;

namespace Telrovik.Agents.AutoImport.Common
{
    internal interface IWantToClose
    {
        event EventHandler CloseHandler;
    }
}
