// Stand-in for Steamworks.NET's CallResult<T>: waits for one asynchronous call's result and hands it to its delegate
// on SteamAPI.RunCallbacks().
using System;

namespace Steamworks
{
    internal interface ICallResult
    {
        void Deliver(ulong handle, object result);
    }

    public sealed class CallResult<T> : ICallResult where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        [NonSerialized] APIDispatchDelegate m_Func;
        [NonSerialized] ulong m_Handle;

        public CallResult(APIDispatchDelegate func = null) { m_Func = func; }

        /// <summary>Waits for this call's result (a call set before and not yet answered is forgotten). An invalid
        /// handle, as Steam gives when it is not running, is never answered.</summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) m_Func = func;
            if (m_Handle != 0) SteamStandIn.StopWaiting(m_Handle, this);
            m_Handle = hAPICall.m_SteamAPICall;
            if (m_Handle != 0) SteamStandIn.Wait(m_Handle, this);
        }

        void ICallResult.Deliver(ulong handle, object result)
        {
            if (handle == m_Handle) m_Handle = 0;
            // A result of another kind than this CallResult waits for is answered as an I/O failure.
            if (result is T value) m_Func?.Invoke(value, false);
            else m_Func?.Invoke(default(T), true);
        }
    }
}
