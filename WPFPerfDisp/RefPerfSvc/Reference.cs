/*
 * Client-side types for a remote performance service reached over WCF. PerfInfos carries one
 * snapshot of CPU and RAM figures and raises PropertyChanged when a setter receives a different
 * value. PerfSvc declares the contract, each operation as a blocking call plus a Begin/End pair
 * mapped onto the same SOAP action. PerfSvcClient forwards the blocking and Begin/End calls to the
 * ClientBase channel. Its ...Async methods drive an event-based flow: InvokeAsync calls the Begin
 * wrapper, the End wrapper packs the reply into an object array, and the completion callback
 * rebuilds it as typed ...CompletedEventArgs for the ...Completed event.
 */
namespace WPFPerfDisp.RefPerfSvc {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// Data contract for one performance snapshot; the DataContract name and namespace, not the CLR
    /// names, decide which XML elements are read, and INotifyPropertyChanged lets a UI bound to an
    /// instance refresh when a property is reassigned.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="PerfInfos", Namespace="http://schemas.datacontract.org/2004/07/WPFPerf")]
    [global::System.SerializableAttribute()]
    public class PerfInfos : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Holds elements of a received message that match no member here, so they are written back
        /// if the object is sent again; NonSerialized keeps it out of binary serialization, which
        /// the Serializable attribute would otherwise include.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets binary deserialization succeed when the stream lacks this field,
        /// leaving it at 0; the same holds for the fields below, with ErrMessField left null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CPUPercentField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrMessField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RamFreeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RamTotalField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RamUsedField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private double RamUsedPercentField;

        /// <summary>
        /// Browsable(false) hides this from property grids; the data contract serializer reads and
        /// writes it through IExtensibleDataObject.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double CPUPercent {
            get {
                return this.CPUPercentField;
            }
            set {
                // double.Equals, unlike ==, treats NaN as equal to NaN, so assigning NaN twice
                // raises PropertyChanged only the first time; any other change, such as 12.5 after
                // 12.4, stores the value and notifies.
                if ((this.CPUPercentField.Equals(value) != true)) {
                    this.CPUPercentField = value;
                    this.RaisePropertyChanged("CPUPercent");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrMess {
            get {
                return this.ErrMessField;
            }
            set {
                // Compares references, not text: assigning a separate string instance with the
                // same characters still raises PropertyChanged, while reassigning the same
                // instance, or null over null, does not.
                if ((object.ReferenceEquals(this.ErrMessField, value) != true)) {
                    this.ErrMessField = value;
                    this.RaisePropertyChanged("ErrMess");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int RamFree {
            get {
                return this.RamFreeField;
            }
            set {
                // Setting 512 when 512 is already stored changes nothing and notifies no listener;
                // the RamTotal and RamUsed setters behave the same way.
                if ((this.RamFreeField.Equals(value) != true)) {
                    this.RamFreeField = value;
                    this.RaisePropertyChanged("RamFree");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int RamTotal {
            get {
                return this.RamTotalField;
            }
            set {
                if ((this.RamTotalField.Equals(value) != true)) {
                    this.RamTotalField = value;
                    this.RaisePropertyChanged("RamTotal");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int RamUsed {
            get {
                return this.RamUsedField;
            }
            set {
                if ((this.RamUsedField.Equals(value) != true)) {
                    this.RamUsedField = value;
                    this.RaisePropertyChanged("RamUsed");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double RamUsedPercent {
            get {
                return this.RamUsedPercentField;
            }
            set {
                if ((this.RamUsedPercentField.Equals(value) != true)) {
                    this.RamUsedPercentField = value;
                    this.RaisePropertyChanged("RamUsedPercent");
                }
            }
        }
        
        /// <summary>
        /// Raised by each DataMember setter after its field is updated, so subscribers reading the
        /// property see the new value.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

namespace WPFPerfDisp.RefPerfSvc {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// Service contract as the client sees it; ConfigurationName is the contract name that an
    /// application configuration endpoint must use for the configuration-based PerfSvcClient
    /// constructors.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://test.SLServer.Perf", ConfigurationName="RefPerfSvc.PerfSvc")]
    public interface PerfSvc {

        [global::System.ServiceModel.OperationContractAttribute(Action="http://test.SLServer.Perf/PerfSvc/GetPerfString", ReplyAction="http://test.SLServer.Perf/PerfSvc/GetPerfStringResponse")]
        string GetPerfString();
        
        /// <summary>
        /// AsyncPattern=true ties this Begin method and EndGetPerfString to the same action as
        /// GetPerfString, so the pair sends the same message without blocking the caller.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://test.SLServer.Perf/PerfSvc/GetPerfString", ReplyAction="http://test.SLServer.Perf/PerfSvc/GetPerfStringResponse")]
        global::System.IAsyncResult BeginGetPerfString(global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Takes the IAsyncResult from BeginGetPerfString and returns the reply or throws the
        /// call's fault; it has no attribute of its own because it is paired with its Begin method.
        /// </summary>
        string EndGetPerfString(global::System.IAsyncResult result);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://test.SLServer.Perf/PerfSvc/GetPerfInfo", ReplyAction="http://test.SLServer.Perf/PerfSvc/GetPerfInfoResponse")]
        WPFPerfDisp.RefPerfSvc.PerfInfos GetPerfInfo();
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://test.SLServer.Perf/PerfSvc/GetPerfInfo", ReplyAction="http://test.SLServer.Perf/PerfSvc/GetPerfInfoResponse")]
        global::System.IAsyncResult BeginGetPerfInfo(global::System.AsyncCallback callback, object asyncState);
        
        WPFPerfDisp.RefPerfSvc.PerfInfos EndGetPerfInfo(global::System.IAsyncResult result);
    }
    
    /// <summary>
    /// Event data for GetPerfStringCompleted; results is the array built by OnEndGetPerfString,
    /// with the reply at index 0.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class GetPerfStringCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetPerfStringCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                // Throws before the reply is read if the call failed (TargetInvocationException
                // wrapping Error) or was cancelled (InvalidOperationException), so handlers should
                // check Error and Cancelled before reading Result.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Same shape as GetPerfStringCompletedEventArgs, except that index 0 holds the PerfInfos
    /// deserialized from the reply.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class GetPerfInfoCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetPerfInfoCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public WPFPerfDisp.RefPerfSvc.PerfInfos Result {
            get {
                this.RaiseExceptionIfNecessary();
                // results[0] is the value OnEndGetPerfInfo placed there; a null reply comes back
                // as null here.
                return ((WPFPerfDisp.RefPerfSvc.PerfInfos)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Proxy over ClientBase: the blocking and Begin/End members forward to base.Channel, and the
    /// ...Async methods with their ...Completed events offer an event-based form built from the
    /// same Begin/End calls.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class PerfSvcClient : global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>, WPFPerfDisp.RefPerfSvc.PerfSvc {
        
        /// <summary>
        /// The begin, end and completion delegates for each operation are created on its first
        /// ...Async call and reused by later calls.
        /// </summary>
        private global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.BeginOperationDelegate onBeginGetPerfStringDelegate;
        
        private global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.EndOperationDelegate onEndGetPerfStringDelegate;
        
        /// <summary>
        /// A SendOrPostCallback because ClientBase posts the completion through the synchronization
        /// context captured when InvokeAsync was called; started from a WPF UI thread, the
        /// ...Completed event therefore runs on that thread.
        /// </summary>
        private global::System.Threading.SendOrPostCallback onGetPerfStringCompletedDelegate;
        
        private global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.BeginOperationDelegate onBeginGetPerfInfoDelegate;
        
        private global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.EndOperationDelegate onEndGetPerfInfoDelegate;
        
        private global::System.Threading.SendOrPostCallback onGetPerfInfoCompletedDelegate;
        
        /// <summary>
        /// Reads the binding and address from the single client endpoint for this contract in the
        /// application configuration.
        /// </summary>
        public PerfSvcClient() {
        }
        
        public PerfSvcClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PerfSvcClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PerfSvcClient(string endpointConfigurationName, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Needs no configuration entry because binding and address are given in code, as Window1
        /// does with a BasicHttpBinding.
        /// </summary>
        public PerfSvcClient(global::System.ServiceModel.Channels.Binding binding, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event global::System.EventHandler<WPFPerfDisp.RefPerfSvc.GetPerfStringCompletedEventArgs> GetPerfStringCompleted;
        
        public event global::System.EventHandler<WPFPerfDisp.RefPerfSvc.GetPerfInfoCompletedEventArgs> GetPerfInfoCompleted;
        
        public string GetPerfString() {
            return base.Channel.GetPerfString();
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetPerfString(global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPerfString(callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetPerfString(global::System.IAsyncResult result) {
            return base.Channel.EndGetPerfString(result);
        }
        
        /// <summary>
        /// Matches BeginOperationDelegate; inValues is ignored because the operation takes no
        /// arguments, and InvokeAsync is passed null for it.
        /// </summary>
        private global::System.IAsyncResult OnBeginGetPerfString(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginGetPerfString(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reply in a one-element array, the form ClientBase hands to the completion
        /// callback as Results.
        /// </summary>
        private object[] OnEndGetPerfString(global::System.IAsyncResult result) {
            string retVal = this.EndGetPerfString(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPerfStringCompleted(object state) {
            // With no subscriber attached, the reply or error is dropped here.
            if ((this.GetPerfStringCompleted != null)) {
                // state is the InvokeAsyncCompletedEventArgs that ClientBase built from
                // OnEndGetPerfString's array and any exception; its Results, Error, Cancelled and
                // UserState are copied into the typed args.
                global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.InvokeAsyncCompletedEventArgs e = ((global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPerfStringCompleted(this, new WPFPerfDisp.RefPerfSvc.GetPerfStringCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPerfStringAsync() {
            this.GetPerfStringAsync(null);
        }
        
        /// <summary>
        /// userState passes through unchanged and returns as UserState in the event args, which
        /// lets a handler tell overlapping calls apart.
        /// </summary>
        public void GetPerfStringAsync(object userState) {
            if ((this.onBeginGetPerfStringDelegate == null)) {
                this.onBeginGetPerfStringDelegate = new global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.BeginOperationDelegate(this.OnBeginGetPerfString);
            }
            if ((this.onEndGetPerfStringDelegate == null)) {
                this.onEndGetPerfStringDelegate = new global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.EndOperationDelegate(this.OnEndGetPerfString);
            }
            if ((this.onGetPerfStringCompletedDelegate == null)) {
                this.onGetPerfStringCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnGetPerfStringCompleted);
            }
            // null is the empty argument list, which OnBeginGetPerfString never reads.
            base.InvokeAsync(this.onBeginGetPerfStringDelegate, null, this.onEndGetPerfStringDelegate, this.onGetPerfStringCompletedDelegate, userState);
        }
        
        public WPFPerfDisp.RefPerfSvc.PerfInfos GetPerfInfo() {
            return base.Channel.GetPerfInfo();
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetPerfInfo(global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPerfInfo(callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public WPFPerfDisp.RefPerfSvc.PerfInfos EndGetPerfInfo(global::System.IAsyncResult result) {
            return base.Channel.EndGetPerfInfo(result);
        }
        
        private global::System.IAsyncResult OnBeginGetPerfInfo(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginGetPerfInfo(callback, asyncState);
        }
        
        private object[] OnEndGetPerfInfo(global::System.IAsyncResult result) {
            // Any fault from the call is thrown here, and ClientBase reports it as Error in the
            // completed event instead of Results.
            WPFPerfDisp.RefPerfSvc.PerfInfos retVal = this.EndGetPerfInfo(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetPerfInfoCompleted with typed args; with no subscriber the result is dropped.
        /// </summary>
        private void OnGetPerfInfoCompleted(object state) {
            if ((this.GetPerfInfoCompleted != null)) {
                global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.InvokeAsyncCompletedEventArgs e = ((global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.InvokeAsyncCompletedEventArgs)(state));
                // Reading Result from these args rethrows any failure, so handlers such as
                // Window1's check Error first.
                this.GetPerfInfoCompleted(this, new WPFPerfDisp.RefPerfSvc.GetPerfInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPerfInfoAsync() {
            this.GetPerfInfoAsync(null);
        }
        
        /// <summary>
        /// Returns as soon as the call has started; the outcome arrives only through
        /// GetPerfInfoCompleted, so handlers must be attached before this call.
        /// </summary>
        public void GetPerfInfoAsync(object userState) {
            if ((this.onBeginGetPerfInfoDelegate == null)) {
                this.onBeginGetPerfInfoDelegate = new global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.BeginOperationDelegate(this.OnBeginGetPerfInfo);
            }
            if ((this.onEndGetPerfInfoDelegate == null)) {
                this.onEndGetPerfInfoDelegate = new global::System.ServiceModel.ClientBase<WPFPerfDisp.RefPerfSvc.PerfSvc>.EndOperationDelegate(this.OnEndGetPerfInfo);
            }
            if ((this.onGetPerfInfoCompletedDelegate == null)) {
                this.onGetPerfInfoCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnGetPerfInfoCompleted);
            }
            // Runs OnBeginGetPerfInfo now, then OnEndGetPerfInfo when the reply arrives, and
            // finally posts OnGetPerfInfoCompleted with the packed result or error.
            base.InvokeAsync(this.onBeginGetPerfInfoDelegate, null, this.onEndGetPerfInfoDelegate, this.onGetPerfInfoCompletedDelegate, userState);
        }
    }
}
