/*
 * Marker interface, plus a generic variant that returns a fault object of type T.
 */
namespace Telrovik.BusinessLogicLayer.Base
{
    public interface IProvidesFault
    {
    }

    public interface IProvidesFault<T> : IProvidesFault
        where T : class, new()
    {
        T GetFault();
    }
}
