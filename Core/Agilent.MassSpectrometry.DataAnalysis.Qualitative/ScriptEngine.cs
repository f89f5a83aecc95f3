/*
 * Turns a script's text into a compiled C# class and runs it. CreateAndInitializeClass builds a
 * CodeDom unit for __ScriptNamespace.__ScriptProxy, a QualScriptEnvironment subclass. Its
 * ScriptMain body is the script text, and the unit also gets generated command methods and
 * forwarding wrappers for the environment object's members. CompileAndRunScript compiles that unit
 * to an assembly file. Only when there are no compiler errors does it create the proxy and invoke
 * ScriptMain; the errors stay readable through ScriptErrors. Run(string) instead loads a proxy
 * assembly compiled earlier from a path and invokes ScriptMain the same way.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.Reflection;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Messaging;
using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  public class ScriptEngine
  {

    #region Constants

    /// <summary>
    /// Namespace and Classname together give the full type name that is generated here and later
    /// looked up by Run and RunScriptMethod, so the two uses must stay in step.
    /// </summary>
    private const string Namespace = "__ScriptNamespace";
    private const string BaseClassname = "__ScriptProxyBase";
    private const string Classname = "__ScriptProxy";
    /// <summary>
    /// Name of the generated method that holds the script text; it is looked up by reflection after
    /// compiling.
    /// </summary>
    private const string MainMethodName="ScriptMain";
    private const string Language = "CSharp";
    /// <summary>
    /// Names of the generated fields; the constructor and command snippets refer to them by these
    /// strings, so the snippets only compile while the names match.
    /// </summary>
    private const string ScriptVariable = "m_scriptEnvironment";
    private const string AppManagerVariable = "m_appManager";
    #endregion

    #region Private Variables
    private ScriptEngineParameters m_scriptEngineParameter;
    private CodeDomProvider m_provider;
    /// <summary>
    /// Result of the latest compile; it is null until CompileAndRunScript has run, and ScriptErrors
    /// then reports null.
    /// </summary>
    private CompilerResults m_compilerResults;
    private Exception m_exception;
    private List<string> m_tempFiles = new List<string>();
    private object m_returnValue;
    private object m_lock = new object();

    #endregion
        
    #region Constructors
    public ScriptEngine(ScriptEngineParameters engineParam)
    {
      m_scriptEngineParameter = engineParam;
      // The provider is always C#, so the script text placed in ScriptMain must be C# statements.
      m_provider = CodeDomProvider.CreateProvider(Language);
    }

    public CompilerErrorCollection ScriptErrors
    {
      get
      {
        if (m_compilerResults != null)
        {
          return m_compilerResults.Errors;
        }
        else
        {
          return null;
        }

      }
    }

    /// <summary>
    /// Indexes the last compile's errors directly, so it needs a prior compile and an index below
    /// ScriptErrors.Count; otherwise it throws.
    /// </summary>
    public string GetScriptErrorNumber(int index)
    {
      return m_compilerResults.Errors[index].ErrorNumber;
    }

    public string GetScriptErrorText(int index)
    {
      return m_compilerResults.Errors[index].ErrorText;
    }


    #endregion

        
    
    /// <summary>
    /// Builds, compiles and runs the script from the parameters given at construction.
    /// </summary>
    public void Run()
    {
      CompileAndRunScript( m_scriptEngineParameter );     
    }

    /// <summary>
    /// Loads a proxy compiled earlier, such as the .dll written at SuggestedOutputAssembly, into
    /// the current AppDomain and runs its ScriptMain. No code generation or compile happens here.
    /// </summary>
    public void Run(string assemblyPath)
    {
      object obj = null;
      try
      {
          // The argument array follows the generated constructor's order (appMgr, qsParams,
          // scriptEnvironment); qsParams is passed as null.
          obj = AppDomain.CurrentDomain.CreateInstanceFromAndUnwrap(
          assemblyPath,
          Namespace + "."+ Classname,
          false,
          System.Reflection.BindingFlags.CreateInstance,
          null,
          new object[]{ m_scriptEngineParameter.AppManagerReference, null, m_scriptEngineParameter.QualEnvironmentReference},
          null,
          null);
 
        System.Reflection.MethodInfo method = obj.GetType().GetMethod(MainMethodName);
        // Exceptions thrown by the script reach the caller wrapped in TargetInvocationException by
        // MethodInfo.Invoke; the catch below rethrows them unchanged.
        method.Invoke(obj, null);
      }
      catch (Exception )
      {
        throw;    
      } 
    }

    private void RunScriptMethod( Assembly asm, ScriptEngineParameters parameters )
    {

      // Assembly.CreateInstance returns null when the type name is not found, hence the check
      // below. The arguments match the generated constructor, as in Run(string).
      object obj = asm.CreateInstance(
          Namespace + "."+ Classname,
          false,
          System.Reflection.BindingFlags.CreateInstance,
          null,
          new object[]{ parameters.AppManagerReference, null, parameters.QualEnvironmentReference},
          null,
          null);
      if( obj == null)
      {
        throw new ApplicationException("failed to create script object");
      }

      // GetMethod returns null when no public method has this name.
      System.Reflection.MethodInfo method = obj.GetType().GetMethod(MainMethodName);
      if( null == method)
      {
        throw new ApplicationException("failed to retrieve script method");
      }

      method.Invoke(obj, null);  
  
    }

    /// <summary>
    /// Conditional("DEBUG") drops calls to this method from builds without DEBUG; when
    /// Ts.TraceVerbose is true it prints the C# source generated from the unit.
    /// </summary>
    [Conditional("DEBUG")]
    private void TraceCode(CodeCompileUnit unit)
    {   
      if (Ts.TraceVerbose)
      {
        using (System.IO.StringWriter writer = new System.IO.StringWriter())
        {
          m_provider.GenerateCodeFromCompileUnit(unit, writer, null);
          Trace.WriteLine(writer.ToString());
        }
      }
    }

    private void CompileAndRunScript( ScriptEngineParameters parameters )
    {
      CodeCompileUnit unit = new CodeCompileUnit();
      // Define the qual stub proxy global function list


      CreateAndInitializeClass(unit);

      // Compile the code from the previously generated CodeDom
      // source model.


      CompilerParameters options = new CompilerParameters();

      // The assembly is written to disk, at OutputAssembly if that is set and otherwise at a
      // temporary path the compiler chooses. In debug mode, symbols and temporary source files are
      // kept.
      options.GenerateInMemory = false;
      options.IncludeDebugInformation = parameters.Debug ;
      options.TempFiles.KeepFiles = parameters.Debug;


      if( parameters.ReferenceAssemblies != null)
      {
        options.ReferencedAssemblies.AddRange( parameters.ReferenceAssemblies );
      }

      // Both references are always added so that the generated code can bind to types from this
      // assembly and to the environment object's own type, which the wrappers cast to.
      options.ReferencedAssemblies.Add( System.Reflection.Assembly.GetExecutingAssembly().Location);
      options.ReferencedAssemblies.Add( parameters.QualEnvironmentReference.GetType().Assembly.Location );

      options.OutputAssembly = parameters.SuggestedOutputAssembly;

      m_compilerResults = m_provider.CompileAssemblyFromDom( options, unit);


      // On compile errors nothing runs and no exception is thrown; callers read ScriptErrors to
      // find out.
      if (m_compilerResults != null && 
          !m_compilerResults.Errors.HasErrors)
      {
        RunScriptMethod( m_compilerResults.CompiledAssembly, parameters );        
      }


    }

    /// <summary>
    /// Builds the proxy type. In outline, the generated constructor is public
    /// __ScriptProxy(AppManager appMgr, QualScriptParameters qsParams, QualScriptEnvironment
    /// scriptEnvironment) : base(appMgr, qsParams) { m_scriptEnvironment = scriptEnvironment;
    /// m_appManager = appMgr; }.
    /// </summary>
    private void CreateAndInitializeClass(CodeCompileUnit unit)
    {
      CodeNamespace nameSpace = new CodeNamespace(Namespace);
      unit.Namespaces.Add(nameSpace);

      if (m_scriptEngineParameter.Imports != null)
      {
        for (int i = 0; i < m_scriptEngineParameter.Imports.Length; i++)
        {
          // Each import becomes a using directive in the generated namespace, so the script text
          // can use short type names.
          nameSpace.Imports.Add(new CodeNamespaceImport(m_scriptEngineParameter.Imports[i]));
        }
      }


      CodeTypeDeclaration part = new CodeTypeDeclaration(Classname);
      nameSpace.Types.Add(part);
      part.Attributes = MemberAttributes.Public;

      // Deriving from QualScriptEnvironment lets the script text call that class's accessible
      // members directly.
      part.BaseTypes.Add(new CodeTypeReference(typeof(QualScriptEnvironment)));


      CodeMemberField env = new CodeMemberField(typeof(QualScriptEnvironment), ScriptVariable);
      part.Members.Add(env);

      CodeMemberField appMgr = new CodeMemberField(typeof(AppManager), AppManagerVariable);
      part.Members.Add(appMgr);



      // define constructor
      CodeConstructor constructor = new CodeConstructor();
      part.Members.Add(constructor);
      constructor.Attributes = MemberAttributes.Public;

      CodeParameterDeclarationExpression pdec = new CodeParameterDeclarationExpression(typeof(AppManager), "appMgr");
      constructor.Parameters.Add(pdec);
      constructor.BaseConstructorArgs.Add(new CodeArgumentReferenceExpression("appMgr"));

      constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(QualScriptParameters), "qsParams"));
      constructor.BaseConstructorArgs.Add(new CodeArgumentReferenceExpression("qsParams"));

      CodeParameterDeclarationExpression pdfont = new CodeParameterDeclarationExpression(typeof(QualScriptEnvironment), "scriptEnvironment");
      constructor.Parameters.Add(pdfont);

      // Snippet expressions added as statements get their closing semicolon from the C# generator.
      constructor.Statements.Add(new CodeSnippetExpression(env.Name + " = " + pdfont.Name));
      constructor.Statements.Add(new CodeSnippetExpression(appMgr.Name + " = " + pdec.Name));


      CodeMemberMethod main = new CodeMemberMethod();
      part.Members.Add(main);


      main.Attributes = MemberAttributes.Public;
      main.Name = MainMethodName;
      // The script text goes in verbatim as the method body, and the reader is read to its end, so
      // a second compile from the same parameters needs ScriptCode replaced first.
      main.Statements.Add(new CodeSnippetStatement(m_scriptEngineParameter.ScriptCode.ReadToEnd()));

      // Both generators reflect over types at run time, so the calls available to a script follow
      // whatever the command assembly and the environment's type contain.
      GenerateCommandMethods(part);
      GenerateCodeCustomStubMembers(part);

    }
      
    # region method generation
    
    #region Command Methods

    /// <summary>
    /// Loads the command assembly by display name. For each type carrying exactly one
    /// CommandClassAttribute, it emits one method per accepted constructor.
    /// </summary>
    private void GenerateCommandMethods(CodeTypeDeclaration classType)
    {
      Assembly asmb = AppDomain.CurrentDomain.Load(m_scriptEngineParameter.CommandAssembly);

      // iterate thru the assembly to find the command classes (the ones have the CAttribute).
      foreach (Type typeInAsm in asmb.GetTypes())
      {
        // Is this a Command Type?
        if (typeInAsm.IsDefined(typeof(CommandClassAttribute), false))
        {
          object[] attrs = typeInAsm.GetCustomAttributes(typeof(CommandClassAttribute), false);
          if (null != attrs && 1 == attrs.Length)
          {
            CommandClassAttribute qualAttr = (CommandClassAttribute)attrs[0];

            String commandName = qualAttr.Name;
            // Without an explicit Name in the attribute, the class's simple name is used.
            if (null == commandName)
            {
              commandName = typeInAsm.Name;
            }

            System.Reflection.ConstructorInfo[] constructorInfos = typeInAsm.GetConstructors();

            // we don't support commands that have no CommandEntry constructor defined.
            foreach (System.Reflection.ConstructorInfo constructorInfo in constructorInfos)
            {
              // more then one constructor and this constructor is missing CommandEntryConstructor
              if (1 < constructorInfos.Length &&
                  !constructorInfo.IsDefined(typeof(CommandEntryAttribute), false))
              {
                // When a type has several public constructors, only those marked
                // CommandEntryAttribute get methods; a lone constructor is used whether it is
                // marked or not.
                continue;
              }

              // This compares the name as it stands at this point, before the prefix step below; a
              // match gets no method.
              if (commandName == "CmdOnPSetValueChangeEvent")
              {
                continue;
              }

              // The "Cmd" prefix is added to the name used for the method. The generated "new"
              // expression uses the command class's own full type name.
              if( !commandName.StartsWith("Cmd", StringComparison.CurrentCulture))
              {
                  // commandName is changed in place, so later constructors of the same type see
                  // the prefixed name. A command named Open yields methods named CmdOpen, one
                  // overload per accepted constructor.
                  commandName = "Cmd" + commandName;
              }
              GenerateCodeCommandMethod(classType,
                                         typeInAsm,
                                         commandName,
                                         constructorInfo);
            }
          }

        }
      }
    }


    #endregion

    #region Code Generation
    /// <summary>
    /// Generate Command method
    /// </summary>
    private void GenerateCodeCommandMethod(
        CodeTypeDeclaration typeClass,
         Type commandType,
        string commandName,
        System.Reflection.ConstructorInfo constructor)
    {
      // For a constructor (AppManager a, int n, string s) of command Open, this emits roughly:
      // private void CmdOpen(int n, string s) { Full.Type m_CmdOpen = new Full.Type(m_appManager,
      // n,  s); m_CmdOpen.Execute(); }.
      CodeMemberMethod method = new CodeMemberMethod();

      method.Attributes = MemberAttributes.Private;
      method.Name = commandName;

      // Establish parameters
      System.Reflection.ParameterInfo[] parameters = constructor.GetParameters();

      StringBuilder sb = new StringBuilder();
      foreach (System.Reflection.ParameterInfo parameter in parameters)
      {
        CodeParameterDeclarationExpression param = new CodeParameterDeclarationExpression(
          new CodeTypeReference(parameter.ParameterType),
          parameter.Name);

        // A parameter whose type's simple name is AppManager is left out of the signature and
        // filled from the m_appManager field instead.
        string name = string.Empty;

        // Script does not have a reference to AppManager, so auto create it.
        if (parameter.ParameterType.Name != "AppManager")
        {
          method.Parameters.Add(param);
          name = parameter.Name;
        }
        else
        {
          name = AppManagerVariable;
        }

        // The first argument is written bare and later ones get a comma prefix, which keeps the
        // argument list in constructor order.
        if (sb.ToString() == string.Empty)
        {
          sb.Append(name);
        }
        else
        {

          sb.Append(",  " + name);
        }
      }
      // GetTypeOutput renders the command type's full name for both the declaration and the new
      // expression.
      string typeName = m_provider.GetTypeOutput(new CodeTypeReference(commandType));
      string script = typeName + " m_" + commandName + " = new " + typeName + "(" + sb.ToString() + ");";
      script += " m_" + commandName + ".Execute()";
      method.Statements.Add(new CodeSnippetExpression(script));
      typeClass.Members.Add(method);

    }

    /// <summary>
    /// Generate all Custom stub members
    /// </summary>
    private void GenerateCodeCustomStubMembers(
      CodeTypeDeclaration typeClass)
    {
      // Wrappers are generated from the environment object's runtime type, not its declared type.
      Type stubType = m_scriptEngineParameter.QualEnvironmentReference.GetType();

      // The property loop includes inherited public instance properties, while the method loop
      // below takes only methods declared on the runtime type itself.
      foreach (PropertyInfo info in stubType.GetProperties(BindingFlags.Instance | BindingFlags.Public))
      {
        GenerateCodeCustomStubProperties(typeClass, stubType, info);
      }

      // collect methods
      foreach (System.Reflection.MethodInfo info in stubType.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
      {
        GenerateCodeCustomStubMethod(typeClass, stubType, info);
      }

    }

    /// <summary>
    /// Generate Code Custom stub properties
    /// </summary>
    private void GenerateCodeCustomStubProperties(
      CodeTypeDeclaration typeClass, 
      Type stubType,
      PropertyInfo propertyInfo)
    {
      // Each wrapper property forwards to the property of the same name on m_scriptEnvironment
      // cast to stubType.
      CodeMemberProperty property = new CodeMemberProperty();
      property.Attributes = MemberAttributes.Final | MemberAttributes.Public;
      property.Type = new CodeTypeReference(propertyInfo.PropertyType);
      property.Name = propertyInfo.Name;

      bool hasIndexParams = false;
      foreach( ParameterInfo pinfo in propertyInfo.GetIndexParameters() )
      {
        hasIndexParams = true;
        property.Parameters.Add( new CodeParameterDeclarationExpression(pinfo.ParameterType.FullName, pinfo.Name));
      }


      // A getter or setter is generated only where the original can read or write, so read-only
      // properties stay read-only.
      if (propertyInfo.CanRead)
      {

        CodeFieldReferenceExpression field =
            new CodeFieldReferenceExpression(
            new CodeThisReferenceExpression(), ScriptVariable);

        CodePropertyReferenceExpression prop = new CodePropertyReferenceExpression(
          field,
           "QualScriptEnvironment");

        CodeCastExpression cast = new CodeCastExpression(
          stubType,
          field
          );
        if( hasIndexParams )
        {


          CodeIndexerExpression indexer = new CodeIndexerExpression(
            cast); 
          foreach (ParameterInfo pinfo in propertyInfo.GetIndexParameters())
          {
            indexer.Indices.Add(new CodeArgumentReferenceExpression(pinfo.Name));
          }

    
          // Index parameters are passed through by name; for an indexer taking int i, the getter
          // returns ((StubType)m_scriptEnvironment)[i].
          property.GetStatements.Add(new CodeMethodReturnStatement(indexer));
        }
        else
        {
          prop = new CodePropertyReferenceExpression(
          cast,
           propertyInfo.Name
          );


          property.GetStatements.Add(new CodeMethodReturnStatement(prop));
        }
      }
      if (propertyInfo.CanWrite)
      {

        CodeFieldReferenceExpression field =
            new CodeFieldReferenceExpression(
            new CodeThisReferenceExpression(), ScriptVariable);

        CodePropertyReferenceExpression prop = new CodePropertyReferenceExpression(
          field,
           "QualScriptEnvironment");

        CodeCastExpression cast = new CodeCastExpression(
          stubType,
          field
          );

        if (hasIndexParams)
        {

          CodeIndexerExpression indexer = new CodeIndexerExpression(
            cast);

          foreach (ParameterInfo pinfo in propertyInfo.GetIndexParameters())
          {
            indexer.Indices.Add(new CodeArgumentReferenceExpression(pinfo.Name));
          }

          // The setter's value is assigned straight through to the environment's indexer or
          // property.
          property.SetStatements.Add(new CodeAssignStatement(
            indexer,
            new CodePropertySetValueReferenceExpression()));
         
        }
        else
        {
          prop = new CodePropertyReferenceExpression(
            cast,
             propertyInfo.Name
            );
          property.SetStatements.Add(new CodeAssignStatement(
            prop,
            new CodePropertySetValueReferenceExpression()));
        }


      }
      typeClass.Members.Add(property);
    }


    /// <summary>
    /// Generate Code Custom stub method
    /// </summary>
    private void GenerateCodeCustomStubMethod(
      CodeTypeDeclaration typeClass, 
      Type stubType,
      System.Reflection.MethodInfo methodInfo)
    {
      // Skip property setter & getters
      if (methodInfo.IsSpecialName)
      {
        // Property accessors are already covered by the property wrappers; IsSpecialName also
        // skips other compiler-named members such as event accessors and operator methods.
        return;
      }


      CodeMemberMethod method = new CodeMemberMethod();
      method.Name = methodInfo.Name;
      method.Attributes = MemberAttributes.Final | MemberAttributes.Public;
      // The signature mirrors the original: same name, return type, and parameter types and names.
      method.ReturnType = new CodeTypeReference(methodInfo.ReturnType);
      foreach (ParameterInfo pinfo in methodInfo.GetParameters())
      {
        method.Parameters.Add(new CodeParameterDeclarationExpression(pinfo.ParameterType, pinfo.Name));
      }

      // Return 
      CodeFieldReferenceExpression field =
          new CodeFieldReferenceExpression(
          new CodeThisReferenceExpression(), ScriptVariable);

      CodePropertyReferenceExpression prop = new CodePropertyReferenceExpression(
        field,
         "QualScriptEnvironment");

      CodeCastExpression cast = new CodeCastExpression(
        stubType,
        field
        );


      CodeMethodInvokeExpression invoke = new CodeMethodInvokeExpression(
        cast,
        methodInfo.Name
        );



      foreach (ParameterInfo pinfo in methodInfo.GetParameters())
      {
        invoke.Parameters.Add(new CodeArgumentReferenceExpression(
          pinfo.Name
          ));
      }

      // Void methods get a bare call; other methods return the call's result.
      if (methodInfo.ReturnType == typeof(void))
      {
        method.Statements.Add(invoke);
      }
      else
      {
        method.Statements.Add(new CodeMethodReturnStatement(invoke));
      }
      
      typeClass.Members.Add(method);

    }
    #endregion

    #endregion

  }
}
