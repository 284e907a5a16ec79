using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Web.Services;
using System.Web.Services.Protocols;

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="UserAccountSoap", Namespace="http://QuaraLin.ir/")]
public class UserAccount : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    public UserAccount() {
        this.Url = "http://services.abnabat.games.gallavan.example/UserAccount.asmx";
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://QuaraLin.ir/GetByUserName", RequestNamespace="http://QuaraLin.ir/", ResponseNamespace="http://QuaraLin.ir/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public Info GetByUserName(string AppCode, string UserName, string Password) {
        object[] results = this.Invoke("GetByUserName", new object[] {
                    AppCode,
                    UserName,
                    Password});
        return ((Info)(results[0]));
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://QuaraLin.ir/Create", RequestNamespace="http://QuaraLin.ir/", ResponseNamespace="http://QuaraLin.ir/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public UserAccount_Insert Create(string AppCode, string Name, string UserName, string DeviceId, string Password) {
        object[] results = this.Invoke("Create", new object[] {
                    AppCode,
                    Name,
                    UserName,
                    DeviceId,
                    Password});
        return ((UserAccount_Insert)(results[0]));
    }
}
