/*
 * Base for commands sent to the terminal. The constructor creates the control field and takes a
 * socket from SocketFactory, so each instance holds its own socket. Subclasses fill the control
 * field, build bytes in GetAPDUBlock and send them in Handle. StateInformation raises
 * PropertyChanged whenever its text changes.
 */
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using ZVT.Commands.APDU.ControlField;
using ZVT.Utility;

namespace ZVT.Commands.APDU
{
    public abstract class RequestCommand : BaseCommand<RequestControlField>
    {

        #region "Eigenschaften"

        //PropertyChanged Event Implementation Callback
        string _stateinformation;
        public string StateInformation { get { return _stateinformation; }
            set
            {
                lock (this)
                {
                    if (value != _stateinformation)
                    {
                        _stateinformation = value;
                        // The event's property name is the new state text itself, not the name of
                        // the property.
                        OnStateInformationChanged(_stateinformation);
                    }
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        //PropertyChanged Event of SystemState
        private void OnStateInformationChanged(string pSend)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(pSend));
        }
        #endregion

        #region "Konstruktoren"
        public RequestCommand()
        {
            ControlField = new RequestControlField();
            this.CommandSocket = SocketFactory.GetSocket();
        }
        #endregion

        public abstract void Handle();


    }
}
