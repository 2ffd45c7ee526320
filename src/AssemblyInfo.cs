using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Información general sobre un ensamblado se controla mediante el siguiente 
// conjunto de atributos. Cambie estos atributos para modificar la información
// asociada con un ensamblado.
[assembly: AssemblyTitle("KNmIndacBD")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("KNmIndacBD")]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Si asigna el valor false al parámetro ComVisible, los tipos de este ensamblado 
// no estarán visibles para los componentes COM. Si necesita obtener acceso a un tipo
// de este ensamblado desde COM, establezca el atributo ComVisible de este tipo
// para true.
[assembly: ComVisible(false)]

// El siguiente GUID sirve como identificador de typelib si se expone este proyecto a COM
[assembly: Guid("9b36967e-a604-417a-8a97-a13053f97d72")]

// La información de versión de un ensamblado consta de los cuatro valores siguientes:
//
//      Versión principal
//      Versión secundaria 
//      Número de versión de compilación
//      Revisión
//
// Puede especificar todos los valores o bien usar los atributos de creación de versiones 
// y de revisión predeterminados; para ello, use el asterisco '*'.
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
