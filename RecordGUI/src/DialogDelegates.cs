/*
 * Callback signatures for a dialog's OK action, without or with an argument.
 */
using System;

namespace Melvitia.Record.RecordGUI
{
    public delegate void DialogOkDelegate();

    public delegate void DialogOkDelegateParam(Object param);
}
