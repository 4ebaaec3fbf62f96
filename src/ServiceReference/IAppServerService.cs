/*
 * Declares the WCF client contract that AppServerProxy's channel implements. Each method maps to
 * one service operation through its explicit Action and ReplyAction, and ref and out parameters
 * come back in the reply message.
 */
namespace AppServerGateway.ServiceReference
{
    using System;
    using System.CodeDom.Compiler;
    using System.ServiceModel;

    /// <summary>
    /// SessionMode.Required demands a binding that supports sessions. Each channel carries its own
    /// session, so a channel rebuilt by AppServerProxy starts a new one, and InicializaServer logs
    /// in on it again. ConfigurationName is the contract name that the client endpoint
    /// configuration must use, and it differs from this interface's name.
    /// </summary>
    [ServiceContract(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmIpjdeWCF", SessionMode=SessionMode.Required), GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public interface IAppServerService
    {
        /// <summary>
        /// Actions are fixed strings, so renaming a C# method leaves the wire contract unchanged.
        /// Editing an Action changes the message name the service must match.
        /// </summary>
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmIpjdeWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        /// <summary>
        /// ServiceKnownType registers object arrays with the serializer, so values typed object, or
        /// elements of object arrays, can themselves carry object arrays.
        /// </summary>
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmIpjdeWCF/AsignaEmpresaResponse"), ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmIpjdeWCF/BuscarPathProgramaArregloResponse"), ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmIpjdeWCF/BuscarFechaServidorResponse")]
        DateTime BuscarFechaServidor();
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmIpjdeWCF/EjecutarSQLResponse"), ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/Generic", ReplyAction="http://kactus/IKNmIpjdeWCF/GenericResponse"), ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/GenerarRMT", ReplyAction="http://kactus/IKNmIpjdeWCF/GenerarRMTResponse"), ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        /// <summary>
        /// AppServerProxy calls this again from InicializaServer with the saved input, after each
        /// channel rebuild.
        /// </summary>
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/ProgramLogin", ReplyAction="http://kactus/IKNmIpjdeWCF/ProgramLoginResponse"), ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/AS_Execute", ReplyAction="http://kactus/IKNmIpjdeWCF/AS_ExecuteResponse"), ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmIpjdeWCF/AS_ApplyUpdatesResponse"), ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        /// <summary>
        /// Params is an object array here, while AppServerProxy exposes it as object and wraps
        /// single values before the call.
        /// </summary>
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmIpjdeWCF/AS_GetRecordsResponse"), ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmIpjdeWCF/AS_DataRequestResponse"), ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmIpjdeWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/AS_GetParams", ReplyAction="http://kactus/IKNmIpjdeWCF/AS_GetParamsResponse"), ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        [OperationContract(Action="http://kactus/IKNmIpjdeWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmIpjdeWCF/AS_RowRequestResponse"), ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
    }
}
