namespace KNmIndacBD.ServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmIndacWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKNmIndacWCF
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmIndacWCF/AS_ApplyUpdatesResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmIndacWCF/AS_GetRecordsResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmIndacWCF/AS_DataRequestResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmIndacWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/AS_GetParams", ReplyAction="http://kactus/IKNmIndacWCF/AS_GetParamsResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmIndacWCF/AS_RowRequestResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/AS_Execute", ReplyAction="http://kactus/IKNmIndacWCF/AS_ExecuteResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/ProgramLogin", ReplyAction="http://kactus/IKNmIndacWCF/ProgramLoginResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/Generic", ReplyAction="http://kactus/IKNmIndacWCF/GenericResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmIndacWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmIndacWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmIndacWCF/BuscarPathProgramaArregloResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/GenerarRMT", ReplyAction="http://kactus/IKNmIndacWCF/GenerarRMTResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmIndacWCF/AsignaEmpresaResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmIndacWCF/EjecutarSQLResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/Procesar", ReplyAction="http://kactus/IKNmIndacWCF/ProcesarResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIndacWCF/progreso", ReplyAction="http://kactus/IKNmIndacWCF/progresoResponse"), System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int progreso(object[] pDataIn, out object[] pDataOut, out string pStError);
    }
}
