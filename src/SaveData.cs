using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Web.Services;
using System.Web.Services.Protocols;

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="SaveDataSoap", Namespace="http://QuaraLin.ir/")]
public class SaveData : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    private System.Threading.SendOrPostCallback SaveOperationCompleted;
    
    private System.Threading.SendOrPostCallback LoadOperationCompleted;

    public SaveData() {
        this.Url = "http://services.abnabat.games.gallavan.example/Savedata.asmx";
    }
    
    public event SaveCompletedEventHandler SaveCompleted;
    
    public event LoadCompletedEventHandler LoadCompleted;
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://QuaraLin.ir/Save", RequestNamespace="http://QuaraLin.ir/", ResponseNamespace="http://QuaraLin.ir/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public int Save(string AppCode, int UserAccountNumber, string Password, string FileName, string Description, long TotalTimePlayed, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] SaveContent, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] CoverImage) {
        object[] results = this.Invoke("Save", new object[] {
                    AppCode,
                    UserAccountNumber,
                    Password,
                    FileName,
                    Description,
                    TotalTimePlayed,
                    SaveContent,
                    CoverImage});
        return ((int)(results[0]));
    }
    
    public void SaveAsync(string AppCode, int UserAccountNumber, string Password, string FileName, string Description, long TotalTimePlayed, byte[] SaveContent, byte[] CoverImage) {
        this.SaveAsync(AppCode, UserAccountNumber, Password, FileName, Description, TotalTimePlayed, SaveContent, CoverImage, null);
    }
    
    public void SaveAsync(string AppCode, int UserAccountNumber, string Password, string FileName, string Description, long TotalTimePlayed, byte[] SaveContent, byte[] CoverImage, object userState) {
        if ((this.SaveOperationCompleted == null)) {
            this.SaveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveOperationCompleted);
        }
        this.InvokeAsync("Save", new object[] {
                    AppCode,
                    UserAccountNumber,
                    Password,
                    FileName,
                    Description,
                    TotalTimePlayed,
                    SaveContent,
                    CoverImage}, this.SaveOperationCompleted, userState);
    }
    
    private void OnSaveOperationCompleted(object arg) {
        if ((this.SaveCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.SaveCompleted(this, new SaveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://QuaraLin.ir/Load", RequestNamespace="http://QuaraLin.ir/", ResponseNamespace="http://QuaraLin.ir/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public SaveData1 Load(string AppCode, int UserAccountNumber, string Password, string FileName) {
        object[] results = this.Invoke("Load", new object[] {
                    AppCode,
                    UserAccountNumber,
                    Password,
                    FileName});
        return ((SaveData1)(results[0]));
    }
    
    public void LoadAsync(string AppCode, int UserAccountNumber, string Password, string FileName) {
        this.LoadAsync(AppCode, UserAccountNumber, Password, FileName, null);
    }
    
    public void LoadAsync(string AppCode, int UserAccountNumber, string Password, string FileName, object userState) {
        if ((this.LoadOperationCompleted == null)) {
            this.LoadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoadOperationCompleted);
        }
        this.InvokeAsync("Load", new object[] {
                    AppCode,
                    UserAccountNumber,
                    Password,
                    FileName}, this.LoadOperationCompleted, userState);
    }
    
    private void OnLoadOperationCompleted(object arg) {
        if ((this.LoadCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.LoadCompleted(this, new LoadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(TypeName="SaveData", Namespace="http://QuaraLin.ir/")]
public class SaveData1 {
    
    private System.Nullable<System.DateTime> addDateField;
    
    private string appCodeField;
    
    private int userAccountNumberField;
    
    private string fileNameField;
    
    private string descriptionField;
    
    private long totalTimePlayedField;
    
    private byte[] saveContentField;
    
    private byte[] coverImageField;

    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<System.DateTime> AddDate {
        get {
            return this.addDateField;
        }
        set {
            this.addDateField = value;
        }
    }
    
    public string AppCode {
        get {
            return this.appCodeField;
        }
        set {
            this.appCodeField = value;
        }
    }
    
    public int UserAccountNumber {
        get {
            return this.userAccountNumberField;
        }
        set {
            this.userAccountNumberField = value;
        }
    }
    
    public string FileName {
        get {
            return this.fileNameField;
        }
        set {
            this.fileNameField = value;
        }
    }
    
    public string Description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
    
    public long TotalTimePlayed {
        get {
            return this.totalTimePlayedField;
        }
        set {
            this.totalTimePlayedField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
    public byte[] SaveContent {
        get {
            return this.saveContentField;
        }
        set {
            this.saveContentField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
    public byte[] CoverImage {
        get {
            return this.coverImageField;
        }
        set {
            this.coverImageField = value;
        }
    }
}
