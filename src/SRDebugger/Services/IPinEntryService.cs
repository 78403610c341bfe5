/*
 * Declares keypad PIN entry: a flag for whether the keypad is showing, and requests that take a
 * required digit list and a message and report through a callback whether a valid PIN was entered.
 */
using System;
using System.Collections.Generic;

namespace SRDebugger.Services
{
    public delegate void PinEntryCompleteCallback(bool validPinEntered);

    public interface IPinEntryService
    {
        bool IsShowingKeypad { get; }

        void ShowPinEntry(IList<int> requiredPin, string message, PinEntryCompleteCallback callback, bool allowCancel = true);

        /// <summary>
        /// Calls to this overload compile with a warning; pass allowCancel through the shorter
        /// overload instead.
        /// </summary>
        [Obsolete("blockInput param is deprecated (and ignored), please use overload without it.")]
        void ShowPinEntry(IList<int> requiredPin, string message, PinEntryCompleteCallback callback, bool blockInput, bool allowCancel);
    }
}
