using System;
using System.IO;
using System.Collections;
using WELVATO.CMSCreator2;
using Microsoft.Win32.Security;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Class SiteBuilder: Handles all of the building and generation functions for the site.
	/// </summary>
	public class SiteBuilder
	{
		string Dir=string.Empty;
		private ArrayList DependantControlsToGenerate;
		//Read all the generic code/content snippets - should read from resources instead of seperate files?
		string ASPXPageContainer_ASPX = string.Empty;
		string ASPXPageContainer_ASPX_CS = string.Empty;
		string ASPXPageContainerSimple_ASPX = string.Empty;
		string ASPXPageContainerSimple_ASPX_CS = string.Empty;
		string ASCXControlTemplate_ASCX = string.Empty;
		string ASCXControlTemplate_ASCX_CS = string.Empty;
		string HTMLBody_ASPX = string.Empty;
		string HTMLBody_ASPX_CS = string.Empty;
		string HTMLError_ASPX = string.Empty;
		string HTMLError_ASPX_CS = string.Empty;
		string HTMLLogin_ASPX = string.Empty;
		string HTMLLogin_ASPX_CS = string.Empty;
		string HTMLLoginSimple_ASPX = string.Empty;
		string HTMLLoginSimple_ASPX_CS = string.Empty;
		string WebInfoFile = string.Empty;
		string CSProjFile = string.Empty;
		string CSProjUserFile = string.Empty;
		string SLNFile = string.Empty;
		string TrialVersionCode;
		string InsertSQL;
		string UpdateSQL;
		string DeleteSQL;
		/// <summary>
		/// Field initialisers read site.CurrentSite, so the current site must be set before a
		/// SiteBuilder is constructed.
		/// </summary>
		string SolutionPath=site.CurrentSite.PublishDirectory.ToString();
		string myNamespace=string.Empty;
		string myAssemblyName=string.Empty;
		string ClassName=string.Empty;
		string PageName=string.Empty;
		string SiteURL=site.CurrentSite.SiteURL;
		public bool GenerateChildren;
		private ArrayList MasterControlsGenerated = new ArrayList();
		string ChildControlInterface=string.Empty;
		/// <summary>
		/// the types of fields that are restricted in queries
		/// </summary>
		ArrayList RestrictedTypes = new ArrayList();
		//Serious issue where tables contain text, ntext, image or blob.
		//Compile warns bad unpredictable results
		//http://forums.aspfree.com/microsoft-sql-server-6/ntext-microsoftodbc-147927.html
		//http://support.microsoft.com/?id=243449
		public string SolutionPathPostFix="";

		/// <summary>
		/// constructor.
		/// </summary>
		public SiteBuilder()
		{
			// MakeSafe also strips the underscore. Example: "My Site" gives "MYSITEWELVATO" and
			// "mysiteassembly".
			myNamespace=MakeSafe(site.CurrentSite.SiteName.ToUpper()+"_WELVATO");
			myAssemblyName=MakeSafe(site.CurrentSite.SiteName.ToLower()+"_assembly");

			Dir=site.CurrentSite.InstallDirectory;
			DependantControlsToGenerate=new ArrayList();
			// Spliced in place of the update SQL in trial mode; the leading tabs indent it in the
			// generated file.
			TrialVersionCode="			if (PreventCompilerWarning) {ltlSQLError.Text=\"Feature disabled in in trial version. Please register.\"; return;}";
			// Lower-case type names; lookups lower-case sBackupDataType first. Columns of these
			// types are left out of generated WHERE clauses.
			RestrictedTypes = new ArrayList();
			RestrictedTypes.Add("ntext");
			RestrictedTypes.Add("text");
			RestrictedTypes.Add("image");
			RestrictedTypes.Add("binary");
			RestrictedTypes.Add("blob");
			RestrictedTypes.Add("mediumblob");
			RestrictedTypes.Add("longblob");
			RestrictedTypes.Add("varbinary");
			RestrictedTypes.Add("timestamp");
		}
		/// <summary>
		/// Prepares the site by creating the relavent directories and writing default pages.
		/// </summary>		
		public void PrepareSite()
		{
			// The postfix and slash conversion must come first. Later paths are built by appending
			// to SolutionPath, and Replace(SolutionPath,"") strips it from backslash paths to get
			// project-relative names. SolutionPath must end with a separator. A second call
			// appends the postfix again, so this runs once per instance.
			SolutionPath=SolutionPath+SolutionPathPostFix;
			SolutionPath=SolutionPath.Replace("/","\\");
			// LoadResources fills the template fields that every later step edits.
			LoadResources();
			ConfigureVisualStudioFiles();
			CreateGlobalDirectories();
			CopyContent();
			// Runs after CopyContent, so the style's stylesheet overwrites any style.css copied
			// from the includes folder.
			SetStyleFile();
			WriteGlobalControls();
			WriteMasterDefault();
			WriteErrorPage();
			WriteChildWebConfig();
			
			
		}
		/// <summary>
		/// Generates a page for the supplied table.
		/// </summary>
		/// <param name="cTable">Table class containing table info.</param>
		public void GeneratePage(site.classTable cTable)
		{
			ClassName=MakeSafe(cTable.TableName);
			PageName=MakeSafe(cTable.TableName);
			// Dependants are collected before the page is written. WritePage records this table as
			// generated, which stops a back link from writing it again.
			GetDependantControls(cTable);
			WritePage(cTable);
			if (GenerateChildren){
				WriteDependantControls(cTable);
			}
		}
		/// <summary>
		/// compiles the project.
		/// </summary>
		public void CompileProject()
		{
		}
		/// <summary>
		/// Opens a page from the current - must be called after project published.
		/// </summary>
		/// <param name="page"></param>
		public void OpenPage(string page)
		{
			// The page name is appended to SiteURL without a separator.
			System.Diagnostics.Process.Start("IExplore.exe",SiteURL+page);
		}
		
		/// <summary>
		/// Opens the solution file.
		/// </summary>
		/// <exception cref="IOException">solution file does not exist.</exception>
		public void OpenSolution()
		{
			// The solution path is quoted because it may contain spaces. Process.Start returns at
			// once, and the result is not checked.
			System.Diagnostics.Process.Start("Devenv","/run \""+SolutionPath+myNamespace+".sln\"");
		}
		
		/// <summary>
		/// Builds the solution.
		/// </summary>
		public void BuildSolution()
		{
			System.Diagnostics.Process.Start("Devenv","\""+SolutionPath+myNamespace+".sln\" /build debug");
		}
		
		/// <summary>
		/// Inserts code for all of the files into the csproj. Must be called before opening the project for availability.
		/// </summary>
		/// <exception cref="System.UnauthorizedAccessException">AccessDenied</exception>
		public void FinaliseSite()
		{
			//insert file PART _ Folder names are added as they are generated.
			CSProjFile=CSProjFile.Replace("[REPLACE_SITEFILES]","");
			// The site files placeholder was removed just above, so a file or folder added after
			// FinaliseSite is not listed in the project. Call it after every page has been
			// generated.
			StreamWriter csprojFile=File.CreateText(SolutionPath+myNamespace+".csproj");
			csprojFile.Write(CSProjFile);
			csprojFile.Close();	
			csprojFile=File.CreateText(SolutionPath+myNamespace+".csproj.webinfo");
			csprojFile.Write(WebInfoFile);
			csprojFile.Close();	
			csprojFile=File.CreateText(SolutionPath+myNamespace+".sln");
			csprojFile.Write(SLNFile);
			csprojFile.Close();	
			csprojFile=File.CreateText(SolutionPath+myNamespace+".csproj.user");
			csprojFile.Write(CSProjUserFile);
			csprojFile.Close();	
			
		}
		/// <summary>
		/// Configures the visual studio files that are necessary for compiling a .net app. MS Access Convert to .net file is used as base.
		/// </summary>
		private void ConfigureVisualStudioFiles()
		{
			/*decipher code for future ability to remove project files
			 * VSCSProject =    {98F87C3B-945B-4B4B-A3CF-C8B1D765CF57}
			 * CSWebApp =       {E6FDF86B-F3D1-11D4-8576-0002A516ECE8}
			 * CSProject =      {FAE04EC0-301F-11d3-BF4B-00C04F79EFBC}
			 * 				
			 * search for {FAE04EC0-301F-11d3-BF4B-00C04F79EFBC}, and removing the line before and after
			 */ 
			string guid1=Guid.NewGuid().ToString();
			// The same GUID goes into both the project and the solution, so the solution entry
			// refers to this project.
			CSProjFile=CSProjFile.Replace("[REPLACE_GUID1]",guid1);
			CSProjFile=CSProjFile.Replace("[REPLACE_NAMESPACE]",myNamespace);
			CSProjFile=CSProjFile.Replace("[REPLACE_ASSEMBLYNAME]",myAssemblyName);
			
			//**WebInfo FIle**
			WebInfoFile=WebInfoFile.Replace("[REPLACE_CSPROJURL]",SiteURL+myNamespace+".csproj");

			//**SLN File**
			SLNFile=SLNFile.Replace("[REPLACE_GUID1]",guid1);
			// The solution reaches the project through SiteURL. SiteURL must end with "/" because
			// the name is appended directly; the same holds for the webinfo file and OpenPage.
			SLNFile=SLNFile.Replace("[REPLACE_PROJECTPATH]",SiteURL+myNamespace+".csproj");
			SLNFile=SLNFile.Replace("[REPLACE_NAMESPACE]",myNamespace);
		}		
		/// <summary>
		/// Determines the type of file to add based on type and adds to project
		/// </summary>
		/// <param name="RelativeFilePath">Relative Path to the file.</param>
		private void AddFileToProjectParseType(string RelativeFilePath)
		{	//overloaded method to determine how to add files
			// The extension starts at the first dot, so double extensions such as ".aspx.cs" reach
			// their own cases. A dot in a folder name also starts the extension. An unlisted
			// extension falls to default and is not added, and a path with no dot makes Substring
			// throw.
			string Extension=RelativeFilePath.Substring(RelativeFilePath.IndexOf(".")).ToLower();
			if (RelativeFilePath.StartsWith("/"))
			{
				RelativeFilePath=RelativeFilePath.Substring(1);
			}
			switch(Extension) 
			{//break based on file type
				case ".gif":
					AddFileToProject(RelativeFilePath,"","","Content");
					break;
				case ".jpg":
					AddFileToProject(RelativeFilePath,"","","Content");
					break;
				case ".png":
					AddFileToProject(RelativeFilePath,"","","Content");
					break;
				case ".css":
					AddFileToProject(RelativeFilePath,"","","Content");
					break;
				case ".js":
					AddFileToProject(RelativeFilePath,"","","Content");
					break;
				case ".htm":
					AddFileToProject(RelativeFilePath,"","","Content");
					break;
				case ".config": 
					AddFileToProject(RelativeFilePath,"","","Content");
					break;
				case ".ascx.cs":
					// DependantUpon is the file name without ".cs". Example:
					// "pages\default.aspx.cs" gives "default.aspx".
					AddFileToProject(RelativeFilePath,GetFile(RelativeFilePath).Substring(0,GetFile(RelativeFilePath).IndexOf(".cs")),"ASPXCodeBehind","Compile");
					break;
				case ".ascx":
					AddFileToProject(RelativeFilePath,"","UserControl","Content");
					break;
				case ".aspx":
					AddFileToProject(RelativeFilePath,"","Form","Content");
					break;
				case ".aspx.cs":
					AddFileToProject(RelativeFilePath,GetFile(RelativeFilePath).Substring(0,GetFile(RelativeFilePath).IndexOf(".cs")),"ASPXCodeBehind","Compile");
					break;
				case ".cs":
					AddFileToProject(RelativeFilePath,"","Code","Compile");
					break;
				case ".asax":
					AddFileToProject(RelativeFilePath,"","Component","Content");
					break;
				case ".asax.cs":
					AddFileToProject(RelativeFilePath,"Global.asax","Code","Compile");
					break;
				default: //if no condition
					return;
			}
		}
		/// <summary>
		/// Adds the specified folder to the CSPROJ
		/// </summary>
		/// <param name="RelativeFolderPath">Relative Path of the folder.</param>
		private void AddFolderToProject(string RelativeFolderPath)
		{
			string strfileCode="<Folder Relpath = \""+RelativeFolderPath+"\" />"+Environment.NewLine;
			CSProjFile=CSProjFile.Replace("[REPLACE_SITEFILES]",strfileCode+"[REPLACE_SITEFILES]");
		}
		/// <summary>
		/// Returns the part after the last backslash; forward slashes are not treated as
		/// separators.
		/// </summary>
		private string GetFile(string RelativePath)
		{
			if (RelativePath.IndexOf("\\")!=-1)
			{
				return RelativePath.Substring(RelativePath.LastIndexOf("\\")+1);
			}
			else
			{
				return RelativePath;
			}
			
		}
		/// <summary>
		/// Add a file to the csproj file.
		/// </summary>
		/// <param name="RelPath"></param>
		/// <param name="DependantUpon"></param>
		/// <param name="SubType"></param>
		/// <param name="BuildAction"></param>
		private void AddFileToProject(string RelPath,string DependantUpon,string SubType,string BuildAction)
		{
			string strfileCode="<File ";
			if (RelPath!="")//relative path of file
			{
				strfileCode=strfileCode+"RelPath = \""+RelPath+"\" ";
			}
			//write dependant upon if set
			if (DependantUpon!="")
			{
				strfileCode=strfileCode+"DependantUpon = \""+DependantUpon+"\" ";
			}
			//write sub type if set
			if (SubType!="")
			{
				strfileCode=strfileCode+"SubType = \""+SubType+"\" ";
			}
			//Build action, 
			//semi-important for Html file: SubType= Compile, Dependant=MasterController.cs  file: Compile, None
			//css file:Content,none
			if (BuildAction!="")
			{
				strfileCode=strfileCode+"BuildAction = \""+BuildAction+"\" ";
			}
			strfileCode=strfileCode+"/>"+Environment.NewLine;
			// Each entry is inserted before the placeholder, so entries keep the order they were
			// added in and the placeholder stays for the next one. Folders use the same scheme.
			CSProjFile=CSProjFile.Replace("[REPLACE_SITEFILES]",strfileCode+"[REPLACE_SITEFILES]");
		}
		private void SetStyleFile()
		{
			//remvoe style.css from csproj!...done through addfiletoproject!
			try
			{
				// A failed delete is ignored; the copy below overwrites with true.
				File.Delete(SolutionPath+"includes\\style.css");
			}
			catch (Exception)
			{
				//file not required
			}
			File.Copy(Dir+"\\resources\\styles\\"+site.CurrentSite.StyleName.ToString()+"\\style.css",SolutionPath+"includes\\style.css",true);
			// Added to the project here because File.Copy does no project bookkeeping.
			AddFileToProject("includes\\style.css","","","Content");
		}
		/// <summary>
		/// Creates the global directories for the web site.
		/// </summary>
		private void CreateGlobalDirectories()
		{
			CreateDirectory(SolutionPath+"controls");
			CreateDirectory(SolutionPath+"includes");
			CreateDirectory(SolutionPath+"images");
			CreateDirectory(SolutionPath+"pages");
			CreateDirectory(SolutionPath+"pages/controls");
			CreateUploadDirectory(SolutionPath+"uploads");
		}
		private void CopyContent()
		{
			//Copy Includes Folder	
			CopyDirectory(Dir+"/resources/includes",SolutionPath+"includes");
			//Copy bin folder
			CopyDirectory(Dir+"/resources/bin",SolutionPath+"bin");
			//copy style images
			CopyDirectory(Dir+"/resources/styles/"+site.CurrentSite.StyleName+"/images",SolutionPath+"images");
			//copy global images (normal images)
			CopyDirectory(Dir+"/resources/images",SolutionPath+"images");
			WriteContent("library.cs",SetGlobalStatics(GetContent("resources/code/library.cs")));
			WriteContent("AssemblyInfo.cs",SetGlobalStatics(GetContent("resources/code/AssemblyInfo.cs")));


		}
		/// <summary>
		/// Recursive function that copies a directory and all its subdirectories.
		/// </summary>
		/// <param name="Src">Source Directory</param>
		/// <param name="Dst">Destination Directory</param>
		public void CopyDirectory(String Src, String Dst){
			String[] Files;
			//if the destination does not have the correct directory path char at the end
			if( Dst[Dst.Length-1]!=Path.DirectorySeparatorChar )
			{
				Dst+=Path.DirectorySeparatorChar;
			}
			//if destination path doesent exist
			if(!Directory.Exists(Dst)) 
			{
				//create
				Directory.CreateDirectory(Dst);
			}
			//get the directories and files within the source
			Files=Directory.GetFileSystemEntries(Src);
			string fileCopyTo="";
			foreach(string Element in Files)
			{//for each element - file or directory
				//if the element is a Directory
				if(Directory.Exists(Element)){
					//call CopyDirectory with the new source and destination
					CopyDirectory(Element, Dst+Path.GetFileName(Element));
				}
				else{
					//else it is a file - so store the destination as a seperate variable
					fileCopyTo=Dst+Path.GetFileName(Element);
					//copy the file
					try
					{
						File.Copy(Element,fileCopyTo,true);
						//replace /'s with \'s
						fileCopyTo=fileCopyTo.Replace("/","\\");
						//add file to project
						AddFileToProjectParseType(fileCopyTo.Replace(SolutionPath,""));
					}
					catch(Exception)
					{
						//do not add if the file cannot be copied
					}
				}
			}
		}
		/// <summary>
		/// Creates a directory to the specified path if the directory does not exist
		/// </summary>
		/// <param name="strPath">the Path of the directory</param>
		/// <exception cref="System.UnauthorizedAccessException">Access Denied to create</exception>
		private void CreateDirectory(string strPath)
		{
			if (Directory.Exists(strPath)==false)
				{
					Directory.CreateDirectory(strPath);
				}
			// The folder is added to the project whether or not it already existed.
			AddFolderToProject(strPath.Replace(SolutionPath,""));
		}
		
		/// <summary>
		/// Creates a directory that has write access for the public permission.
		/// </summary>
		/// <param name="strPath">the Path of the upload directory</param>
		/// <exception cref="System.UnauthorizedAccessException">Access Denied to create</exception>
		private void CreateUploadDirectory(string strPath)
		{
			System.IO.Directory.CreateDirectory(strPath);
			SecurityDescriptor objSecurityDescriptor = SecurityDescriptor.GetFileSecurity(strPath, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);
			Dacl objDacl = objSecurityDescriptor.Dacl;
			Sid objNewSid = new Sid("Everyone");

			// Adds an allow entry for the Everyone account with read, write and delete, inherited
			// by files and subfolders. Only the DACL is read and written back.
			objDacl.AddAce(new AceAccessAllowed(objNewSid, AccessType.GENERIC_READ | AccessType.GENERIC_WRITE | AccessType.DELETE, AceFlags.OBJECT_INHERIT_ACE | AceFlags.CONTAINER_INHERIT_ACE));

			objSecurityDescriptor.SetDacl(objDacl);
			objSecurityDescriptor.SetFileSecurity(strPath, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);
			AddFolderToProject(strPath.Replace(SolutionPath,""));
		}
		/// <summary>
		/// Writes the global controls for the site.
		/// </summary>
		private void WriteGlobalControls()
		{
			string FilePath="resources\\styles\\"+site.CurrentSite.StyleName.ToString()+"\\";
			string DestinationPath="controls\\";
			WriteGlobalControl(FilePath+"Top.ascx",DestinationPath+"Top.ascx");
			WriteGlobalControl(FilePath+"Top.ascx.cs",DestinationPath+"Top.ascx.cs");
			WriteGlobalControl(FilePath+"Bottom.ascx",DestinationPath+"Bottom.ascx");
			WriteGlobalControl(FilePath+"Bottom.ascx.cs",DestinationPath+"Bottom.ascx.cs");
			DestinationPath=("");
			FilePath=("resources\\");
			// The Global.asax files come from the resources root, not the style folder, and go to
			// the site root.
			WriteGlobalControl(FilePath+"Global.asax",DestinationPath+"Global.asax");
			WriteGlobalControl(FilePath+"Global.asax.cs",DestinationPath+"Global.asax.cs");
		}
		private void WriteGlobalControl(string Src, string Dest)
		{
			string ControlContent=GetContent(Src);
			ControlContent=SetGlobalStatics(ControlContent);
			string snippet="";
			string DerivedSnippet="";
			int iTableCount=0;
			#region Adding permissions to class
			int iTableAccessCount=0;
			// Builds one switch case per user group listing the tables it may see. Only tables
			// included in the site whose access has both View and IsInMenu set get a
			// PermissionItem. Group names pass through MakeSafe, so two names that differ only in
			// stripped characters give duplicate case labels.
			foreach (site.UserGroup ugrp in site.CurrentSite.ClassUserGroups.UserGroups)
			{
				snippet="case \""+MakeSafe(ugrp.UserGroupName)+"\" :"+Environment.NewLine;
				foreach (site.classTableAccess TableAccess in ugrp.alTableAccess)
				{
					// getTableID must find TableAccess.TableName, since its result indexes
					// arraylistAllTables directly.
					if (((site.classTable)(site.CurrentSite.arraylistAllTables[site.CurrentSite.getTableID(TableAccess.TableName)])).IncludeInSite)
					{
						if (TableAccess.View && TableAccess.IsInMenu) {//only add where at least view is enabled
							DerivedSnippet=DerivedSnippet+"PI =new PermissionItem();PI.TableName=\""+MakeSafe(TableAccess.TableName)+"\";";//Creating new permission item
							DerivedSnippet=DerivedSnippet+"PI.ConfiguredName=\""+MakeSafe(GetConfiguredName(TableAccess.TableName))+"\";";//Creating new permission item
							DerivedSnippet=DerivedSnippet+"PI.View="+TableAccess.View.ToString().ToLower()+";";//Creating new permission item
							DerivedSnippet=DerivedSnippet+"PI.Edit="+TableAccess.Edit.ToString().ToLower()+";";//Creating new permission item
							DerivedSnippet=DerivedSnippet+"PI.Insert="+TableAccess.Insert.ToString().ToLower()+";";//Creating new permission item
							DerivedSnippet=DerivedSnippet+"PI.Delete="+TableAccess.Delete.ToString().ToLower()+";"+"PI.Detail="+TableAccess.Detail.ToString().ToLower()+";"+Environment.NewLine;//Creating new permission item
							DerivedSnippet=DerivedSnippet+"alPermissions.Add(PI);"+Environment.NewLine;
						
							iTableAccessCount = iTableAccessCount + 1;
						}
						iTableCount = iTableCount + 1;
					}
				}
				snippet=snippet+DerivedSnippet+"break;"+Environment.NewLine;
				// Each case is inserted before the placeholder, keeping group order; the spare
				// placeholder is removed after the loop.
				ControlContent=ControlContent.Replace("[REPLACE_PERMISSIONS_CODE]",snippet+"[REPLACE_PERMISSIONS_CODE]");
				DerivedSnippet="";
			}

			#endregion
			
			ControlContent=ControlContent.Replace("[REPLACE_DATABASETYPE]",site.CurrentSite.ServerType.ToUpper());
			ControlContent=ControlContent.Replace("[REPLACE_PERMISSIONS_CODE]","");//getting rid of spare one
			WriteContent(Dest,ControlContent);
		}
		private string SetGlobalStatics(string input)
		{
			input=input.Replace("[REPLACE_NAMESPACE]",myNamespace);
			return input;
		}
		private string SetStatics(string input)
		{
			input=input.Replace("[REPLACE_NAMESPACE]",myNamespace);
			return input;
		}
		/// <summary>
		/// Writes the menu control.
		/// </summary>
		public void WriteMenuControl()
		{
			string FilePath="resources\\styles\\"+site.CurrentSite.StyleName.ToString()+"\\";
			string DestinationPath="pages\\";
			WriteContent(DestinationPath+"Menu.ascx",SetStatics(GetContent(FilePath+"Menu.ascx")));
			string CSFile=(SetStatics(GetContent(FilePath+"Menu.ascx.cs")));
			CSFile=SetStatics(CSFile);
			CSFile=CSFile.Replace("[REPLACE_LEVEL]","../");////wihtou pages - in pages folder
			WriteContent(DestinationPath+"Menu.ascx.cs",CSFile);
		}
		
		/// <summary>
		/// Writes the Root files web.config.
		/// </summary>
		public void WriteRootWebConfig()
		{
			string content=GetContent(@"resources\web.config");
			content=content.Replace("[REPLACE_CONNECTION_STRING]",site.CurrentSite.DatabaseConnectionString);
			string sitePath=site.CurrentSite.SiteURL.ToLower().Replace("http://","").Replace("https://","");
			try
			{
				sitePath=sitePath.Substring(sitePath.IndexOf("/"));
			}
			catch(Exception)
			{
				sitePath="/";
			}
			content=content.Replace("[REPLACE_SITEURL]",sitePath);
			WriteContent(@"web.config",content);
		}
		
		/// <summary>
		/// Writes the web.config for the pages - sets authorization permissions.
		/// </summary>
		public void WriteChildWebConfig()
		{
			// ASP.NET checks authorization rules top to bottom and applies the first match, so
			// only a user named "Permitted" reaches the pages folder.
			string content=@"<configuration><system.web><authorization><allow users=""Permitted""/>";
			content=content+@"<deny users=""*""/></authorization></system.web></configuration>";
			WriteContent(@"pages\web.config",content);
		}
		/// <summary>
		/// Writes the default welcome page.
		/// </summary>
		public void WriteDefaultPage()
		{
			string ASPXfile=ASPXPageContainer_ASPX;
			string CodeBehindFile=ASPXPageContainer_ASPX_CS;	
			ASPXfile=ASPXfile.Replace("[REPLACE_CLASSNAME]","_default");
			ASPXfile=ASPXfile.Replace("[REPLACE_PAGENAME]","default");
			ASPXfile=ASPXfile.Replace("[REPLACE_NAMESPACE]",myNamespace);
			ASPXfile=ASPXfile.Replace("[REPLACE_TITLE]",site.CurrentSite.SiteName+ " welcome page");
			ASPXfile=ASPXfile.Replace("[REPLACE_PAGE_SCRIPTS]","");
			ASPXfile=ASPXfile.Replace("[REPLACE_ONLOADSCRIPTS]","");
			ASPXfile=ASPXfile.Replace("[REPLACE_LEVEL]","../");
			ASPXfile=ASPXfile.Replace("[REPLACE_CONTROLS]","");
			ASPXfile=ASPXfile.Replace("[REPLACE_HTML_CONTENT]",GetContent(@"resources/styles/"+site.CurrentSite.StyleName.ToString()+"/Welcome.aspx"));
			ASPXfile=ASPXfile.Replace("[REPLACE_WELCOMEHTML]",site.CurrentSite.WelcomeHTML.ToString());

			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_CLASSNAME]","_default");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_PAGENAME]","default");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_NAMESPACE]",myNamespace);
			CodeBehindFile=MergeFields(CodeBehindFile,"",false);
			// The welcome page sets this to true; generated table pages set it to false.
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_OVERRIDE_SECURITY]","true");	
			WriteContent(@"pages\default.aspx",ASPXfile);   
			WriteContent(@"pages\default.aspx.cs",CodeBehindFile); 
		}
		/// <summary>
		/// Writes the master default page
		/// </summary>
		private void WriteMasterDefault()
		{
			string ASPXfile=ASPXPageContainerSimple_ASPX;
			string CodeBehindFile=ASPXPageContainerSimple_ASPX_CS;	
			ASPXfile=ASPXfile.Replace("[REPLACE_CLASSNAME]","_default");
			ASPXfile=ASPXfile.Replace("[REPLACE_PAGENAME]","default");
			ASPXfile=ASPXfile.Replace("[REPLACE_NAMESPACE]",myNamespace);
			// MakeSafe removes dots from the namespace, so this Replace only touches ".Pages" in
			// the template text, which puts the root page's class outside Pages.
			ASPXfile=ASPXfile.Replace(".Pages","");//[REPLACE_NAMESPACE].Pages._default - just dont feel like changing the base template
			//set static stuff so wont have to merge twice!
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_CLASSNAME]","_default");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_NAMESPACE]",myNamespace);
			CodeBehindFile=CodeBehindFile.Replace(".Pages","");//[REPLACE_NAMESPACE].Pages._default - just dont feel like changing the base template
			// A non-blank admin password selects the single-password login and writes the password
			// into the code-behind. Otherwise the login uses SQLQueryUsers.
			if (site.CurrentSite.ClassLoginConfig.sAdminPassword.Trim()!="")
			{
				ASPXfile=ASPXfile.Replace("[REPLACE_HTML_CONTENT]",HTMLLoginSimple_ASPX);
				CodeBehindFile=MergeFields(CodeBehindFile,HTMLLoginSimple_ASPX_CS,false);
				CodeBehindFile=CodeBehindFile.Replace("[REPLACE_SIMPLEPASSWORD]",site.CurrentSite.ClassLoginConfig.sAdminPassword);

			}
			else
			{
				ASPXfile=ASPXfile.Replace("[REPLACE_HTML_CONTENT]",HTMLLogin_ASPX);
				ASPXfile=ASPXfile.Replace("[REPLACE_PAGE_SCRIPTS]","");
				CodeBehindFile=MergeFields(CodeBehindFile,HTMLLogin_ASPX_CS,false);
				CodeBehindFile=CodeBehindFile.Replace("[REPLACE_LOGINSQL]",site.CurrentSite.ClassLoginConfig.SQLQueryUsers);	
			}
			
			ASPXfile=ASPXfile.Replace("[REPLACE_TITLE]",site.CurrentSite.SiteName+ " login page");
			ASPXfile=ASPXfile.Replace("[REPLACE_PAGE_SCRIPTS]","");
			ASPXfile=ASPXfile.Replace("[REPLACE_LEVEL]","");
			WriteContent(@"default.aspx",ASPXfile);   
			WriteContent(@"default.aspx.cs",CodeBehindFile); 
		}
		/// <summary>
		/// Writes the generic Error page
		/// </summary>
		private void WriteErrorPage()
		{
			string ASPXfile=ASPXPageContainerSimple_ASPX;
			string CodeBehindFile=ASPXPageContainerSimple_ASPX_CS;	
			ASPXfile=ASPXfile.Replace("[REPLACE_CLASSNAME]","_error");
			ASPXfile=ASPXfile.Replace("[REPLACE_PAGENAME]","error");
			ASPXfile=ASPXfile.Replace("[REPLACE_NAMESPACE]",myNamespace);
			ASPXfile=ASPXfile.Replace(".Pages","");//[REPLACE_NAMESPACE].Pages._default - just dont feel like changing the base template
			//set static stuff so wont have to merge twice!
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_CLASSNAME]","_error");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_NAMESPACE]",myNamespace);
			CodeBehindFile=CodeBehindFile.Replace(".Pages","");//[REPLACE_NAMESPACE].Pages._default - just dont feel like changing the base template
			CodeBehindFile=MergeFields(CodeBehindFile,HTMLError_ASPX_CS,false);
			ASPXfile=ASPXfile.Replace("[REPLACE_TITLE]",site.CurrentSite.SiteName+ " error page");
			ASPXfile=ASPXfile.Replace("[REPLACE_HTML_CONTENT]",HTMLError_ASPX);
			ASPXfile=ASPXfile.Replace("[REPLACE_PAGE_SCRIPTS]","");
			ASPXfile=ASPXfile.Replace("[REPLACE_LEVEL]","");
	
			WriteContent(@"error.aspx",ASPXfile); 
			WriteContent(@"error.aspx.cs",CodeBehindFile); 
		}
		private string MergeFields(string CodeSource, string Snippets, bool Preserve)
		{
			string MergedCode=CodeSource;
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_GLOBALS]",GetSnippet(Snippets,"PAGE_GLOBALS",Preserve));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_LOAD]",GetSnippet(Snippets,"PAGE_LOAD",false));//never preserve this because has if code (uglifies the code)
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_INIT]",GetSnippet(Snippets,"PAGE_INIT",Preserve));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_CODE]",GetSnippet(Snippets,"PAGE_CODE",Preserve));
			MergedCode=MergedCode.Replace("[REPLACE_ADDITIONAL_NAMESPACES]",GetSnippet(Snippets,"ADDITIONAL_NAMESPACES",Preserve));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_ELEMENTS]",GetSnippet(Snippets,"PAGE_ELEMENTS",Preserve));
			MergedCode=MergedCode.Replace("[REPLACE_CONTROL_CONTENT]",GetSnippet(Snippets,"CONTROL_CONTENT",Preserve));
			return MergedCode;
		}
		private string MergeDisplayCodeFields(string CodeSource, string Snippets)
		{
			string MergedCode=CodeSource;
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_GLOBALS]",GetSnippet(Snippets,"PAGE_GLOBALS",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_LOAD]",GetSnippet(Snippets,"PAGE_LOAD",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_INIT]",GetSnippet(Snippets,"PAGE_INIT",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_CODE]",GetSnippet(Snippets,"PAGE_CODE",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_ELEMENTS]",GetSnippet(Snippets,"PAGE_ELEMENTS",true));
			return MergedCode;
		}
		private string MergeViewCodeFields(string CodeSource, string Snippets)
		{
			string MergedCode=CodeSource;
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_GLOBALS]",GetSnippet(Snippets,"PAGE_GLOBALS",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_LOAD]",GetSnippet(Snippets,"PAGE_LOAD",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_INIT]",GetSnippet(Snippets,"PAGE_INIT",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_CODE]",GetSnippet(Snippets,"PAGE_CODE",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_ELEMENTS]",GetSnippet(Snippets,"PAGE_ELEMENTS",true));
			return MergedCode;
		}
		private string MergeUpdateCodeFields(string CodeSource, string Snippets,bool UpdatePrepare)
		{
			string MergedCode=CodeSource;
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_GLOBALS]",GetSnippet(Snippets,"PAGE_GLOBALS",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_LOAD]",GetSnippet(Snippets,"PAGE_LOAD",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_INIT]",GetSnippet(Snippets,"PAGE_INIT",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_CODE]",GetSnippet(Snippets,"PAGE_CODE",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_ELEMENTS]",GetSnippet(Snippets,"PAGE_ELEMENTS",true));
			// UPDATE_CODE and UPDATE_WHERE are merged only in the full version. In trial mode
			// their placeholders stay until the final cleanup empties them.
			if (site.CurrentSite.FullVersion)
			{
				MergedCode=MergedCode.Replace("[REPLACE_UPDATE_CODE]",GetSnippet(Snippets,"UPDATE_CODE",true));
				MergedCode=MergedCode.Replace("[REPLACE_UPDATE_WHERE]",GetSnippet(Snippets,"UPDATE_WHERE",true));
			}
			// UpdatePrepare is true for the separate edit form and false for grid editing, and it
			// picks which prepare section is merged.
			if (UpdatePrepare){
				MergedCode=MergedCode.Replace("[REPLACE_UPDATE_PREPARE]",GetSnippet(Snippets,"UPDATE_PREPARE",true));
			}else{
				MergedCode=MergedCode.Replace("[REPLACE_UPDATE_GRID_PREPARE]",GetSnippet(Snippets,"UPDATE_GRID_PREPARE",true));
			}
			return MergedCode;
		}
		private string MergeInsertCodeFields(string CodeSource, string Snippets,bool InsertPrepare)
		{
			string MergedCode=CodeSource;
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_GLOBALS]",GetSnippet(Snippets,"PAGE_GLOBALS",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_LOAD]",GetSnippet(Snippets,"PAGE_LOAD",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_INIT]",GetSnippet(Snippets,"PAGE_INIT",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_CODE]",GetSnippet(Snippets,"PAGE_CODE",true));
			MergedCode=MergedCode.Replace("[REPLACE_PAGE_ELEMENTS]",GetSnippet(Snippets,"PAGE_ELEMENTS",true));
			MergedCode=MergedCode.Replace("[REPLACE_INSERT_CODE]",GetSnippet(Snippets,"INSERT_CODE",true));
			if (InsertPrepare){
				MergedCode=MergedCode.Replace("[REPLACE_INSERT_PREPARE]",GetSnippet(Snippets,"INSERT_PREPARE",true));
			}
			

			return MergedCode;
		}
		private string MergeSearchCodeFields(string CodeSource, string Snippets,bool SearchPrepare)
		{
			string MergedCode=CodeSource;
			MergedCode=MergedCode.Replace("[REPLACE_SEARCH_PAGE_GLOBALS]",GetSnippet(Snippets,"SEARCH_PAGE_GLOBALS",true));
			MergedCode=MergedCode.Replace("[REPLACE_SEARCH_PAGE_LOAD]",GetSnippet(Snippets,"SEARCH_PAGE_LOAD",true));
			MergedCode=MergedCode.Replace("[REPLACE_SEARCH_PAGE_INIT]",GetSnippet(Snippets,"SEARCH_PAGE_INIT",true));
			MergedCode=MergedCode.Replace("[REPLACE_SEARCH_PAGE_CODE]",GetSnippet(Snippets,"SEARCH_PAGE_CODE",true));
			MergedCode=MergedCode.Replace("[REPLACE_SEARCH_PAGE_ELEMENTS]",GetSnippet(Snippets,"SEARCH_PAGE_ELEMENTS",true));
			MergedCode=MergedCode.Replace("[REPLACE_SEARCH_CODE]",GetSnippet(Snippets,"SEARCH_CODE",true));
			if (SearchPrepare)
			{
				MergedCode=MergedCode.Replace("[REPLACE_SEARCH_PREPARE]",GetSnippet(Snippets,"SEARCH_PREPARE",true));
			}
			

			return MergedCode;
		}
		/// <summary>
		/// Returns the text between "//BEGIN SECTION AREA" and "//END SECTION AREA", dropping one
		/// character after the begin marker and one before the end marker. Example: "//BEGIN
		/// SECTION PAGE_LOAD\nfoo();\n//END SECTION PAGE_LOAD" yields "foo();". Only the first
		/// section with that name is used. With Preserve the "[REPLACE_AREA]" placeholder is put
		/// back after the text, so later merges can append more code at the same spot. Without
		/// Preserve, a missing section gives an empty string.
		/// </summary>
		private string GetSnippet(string Snippets,string Area,bool Preserve)
		{
			//fragement comment used for snippet content
			string BeginComment="//BEGIN SECTION "+Area.ToUpper();
			string EndComment="//END SECTION "+Area.ToUpper();
			if (Snippets.IndexOf(BeginComment)!=-1)
			{//if stuff exists
				string FormatSnippet=Snippets.Substring(Snippets.IndexOf(BeginComment)+BeginComment.Length+1);
				// The end marker must follow the begin marker. If it is absent, IndexOf returns -1
				// and Substring throws ArgumentOutOfRangeException.
				FormatSnippet=FormatSnippet.Substring(0,FormatSnippet.IndexOf(EndComment)-1);
				if (Preserve)
				{
					FormatSnippet=FormatSnippet+Environment.NewLine+"[REPLACE_"+Area+"]";
				}
				return FormatSnippet;
			}
			else if(Preserve)
			{//otherwise if it is strict, return field
				return "[REPLACE_"+Area+"]"; 
			}else
			{//otherwise it is not strict, so return blank
				return "";
			}
		}
		/// <summary>
		/// Gets the configured name for a specified table 
		/// </summary>
		/// <param name="strTableName">name of the table</param>
		/// <returns>the configured name of the specified table</returns>
		private string GetConfiguredName(string strTableName)
		{
			string retVal="";
			foreach (site.classTable table in site.CurrentSite.arraylistAllTables)
			{
				if (table.TableName==strTableName)
				{
					retVal= table.ConfiguredName;
					break;

				}
			}
			return retVal;
		}
		/// <summary>
		/// Gets the contents of the source file.
		/// </summary>
		/// <param name="Src">Relative Source Path of the file</param>
		/// <returns>contents of the file</returns>
		/// <exception cref="IOException">Operation Fail</exception>
		private string GetContent(string Src)
		{
			// Src is taken as relative to the install directory. A missing template makes
			// File.OpenText throw, and nothing here catches it, so the whole step stops.
			StreamReader FileRead=File.OpenText(Dir+"/"+Src);
			string returnVal=FileRead.ReadToEnd();
			FileRead.Close();
			return returnVal;
		}
		/// <summary>
		/// Writes content to a file and adds it to the solution
		/// </summary>
		/// <param name="Dest">Relative Path of the Destination file</param>
		/// <param name="Content">Content to write</param>
		private void WriteContent(string Dest, string Content)
		{
			StreamWriter FileWrite=File.CreateText(SolutionPath+Dest);
			// Content is trimmed before writing. The file is then added to the project by
			// extension, so a file with an unlisted extension is written but not listed.
			FileWrite.Write(Content.Trim());
			FileWrite.Close();
			AddFileToProjectParseType(Dest);
		}
		/// <summary>
		/// makes the input safe for common ASP.Net elements, case should be not returned - Return must be altered depending on the new implementation
		/// </summary>
		/// <param name="input">inputString</param>
		/// <returns>the input string minus symbols and spaces.</returns>
		private string MakeSafe(string input)
		{
			// Removes only the listed characters; letters, digits and anything else, tabs and
			// non-ASCII letters included, pass through. Example: "Order Details" gives
			// "OrderDetails". Names can collide: "a_b" and "ab" both give "ab" and then share
			// generated file and class names.
			string safeStr=input;
			safeStr=safeStr.Replace("'","");//remove all quotes quickly
			safeStr=safeStr.Replace("[","");
			safeStr=safeStr.Replace("]","");
			safeStr=safeStr.Replace(" ","");
			safeStr=safeStr.Replace("(","");
			safeStr=safeStr.Replace(")","");
			safeStr=safeStr.Replace(".","");
			safeStr=safeStr.Replace("!","");
			safeStr=safeStr.Replace("@","");
			safeStr=safeStr.Replace("#","");
			safeStr=safeStr.Replace("$","");
			safeStr=safeStr.Replace("%","");
			safeStr=safeStr.Replace("^","");
			safeStr=safeStr.Replace("&","");
			safeStr=safeStr.Replace("*","");
			safeStr=safeStr.Replace("\"","");
			safeStr=safeStr.Replace("}","");
			safeStr=safeStr.Replace("{","");
			safeStr=safeStr.Replace("/","");
			safeStr=safeStr.Replace("?","");
			safeStr=safeStr.Replace(",","");
			safeStr=safeStr.Replace("=","");
			safeStr=safeStr.Replace("+","");
			safeStr=safeStr.Replace("-","");
			safeStr=safeStr.Replace("_","");
			safeStr=safeStr.Replace(@"\","");
			safeStr=safeStr.Replace("|","");
			safeStr=safeStr.Replace("~","");
			safeStr=safeStr.Replace(@";","");
			safeStr=safeStr.Replace(":","");
			return safeStr;
		}
		internal string MergeCustomSettings(string input, ArrayList alVars)
		{
			foreach (site.classVars cVar in alVars)
			{
				// String.Replace throws on an empty old value, hence the check. Replacements run
				// in list order, so a value containing a later variable's name is replaced again.
				if (cVar.VAR_NAME!="")
				{
					input=input.Replace(cVar.VAR_NAME,cVar.VAR_VALUE);
				}
			}
			return input;
		}
		private void LoadResources()
		{
			string StyleDir=@"\Resources\styles\"+site.CurrentSite.StyleName.ToString()+"\\";
			ASPXPageContainer_ASPX=GetContent(StyleDir+"ASPXPageContainer.aspx");
			ASPXPageContainer_ASPX_CS=GetContent(StyleDir+"ASPXPageContainer.aspx.cs");
			ASPXPageContainerSimple_ASPX=GetContent(StyleDir+"ASPXPageContainerSimple.aspx");
			ASPXPageContainerSimple_ASPX_CS=GetContent(StyleDir+"ASPXPageContainerSimple.aspx.cs");
			ASCXControlTemplate_ASCX=GetContent(StyleDir+"ASCXControlTemplate.ascx");
			ASCXControlTemplate_ASCX_CS=GetContent(StyleDir+"ASCXControlTemplate.ascx.cs");
			HTMLBody_ASPX=GetContent(StyleDir+"HTMLBody.aspx");
			HTMLBody_ASPX_CS=GetContent(StyleDir+"HTMLBody.aspx.cs");
			HTMLError_ASPX=GetContent(StyleDir+"HTMLError.aspx");
			HTMLError_ASPX_CS=GetContent(StyleDir+"HTMLError.aspx.cs");
			HTMLLogin_ASPX=GetContent(StyleDir+"HTMLLogin.aspx");
			HTMLLogin_ASPX_CS=GetContent(StyleDir+"HTMLLogin.aspx.cs");
			HTMLLoginSimple_ASPX=GetContent(StyleDir+"HTMLLoginSimple.aspx");
			HTMLLoginSimple_ASPX_CS=GetContent(StyleDir+"HTMLLoginSimple.aspx.cs");
			//TEMPLATES.............
			CSProjFile=GetContent(@"\resources\code\namespace.csproj.txt");
			WebInfoFile=GetContent(@"\resources\code\namespace.csproj.webinfo.txt");
			SLNFile=GetContent(@"\resources\code\namespace.sln.txt");
			CSProjUserFile=GetContent(@"\resources\code\namespace.csproj.user.txt");
			ChildControlInterface=GetContent(@"\resources\code\ChildControlInterface.cs");


		}
		/// <summary>
		/// Gets the table controls which are dependant upon the current control
		/// </summary>
		/// <param name="tableStruct"></param>
		private void GetDependantControls(site.classTable tableStruct)
		{
			// Collects every table reachable through ChildTables into DependantControlsToGenerate.
			// A table is recursed into only the first time it is added, so cyclic child links end.
			// The list is not cleared between calls. Each LinkedTableName must be found by
			// getTableID, because its result indexes arraylistAllTables directly.
			foreach (site.classChildTables childTable in tableStruct.ChildTables)
			{
				if (!DependantControlsToGenerate.Contains(childTable.LinkedTableName))
				{
					DependantControlsToGenerate.Add(childTable.LinkedTableName);
					GetDependantControls((site.classTable)(site.CurrentSite.arraylistAllTables[site.CurrentSite.getTableID(childTable.LinkedTableName)]));
				}
			}
		}


		/// <summary>
		/// Writes the dependant controls.
		/// </summary>
		/// <param name="TableClass">Table Class for table containing dependancies.</param>
		private void WriteDependantControls(site.classTable TableClass)
		{
			foreach (site.classChildTables childTable in TableClass.ChildTables)
			{
				// A child is written only if it is still pending and has no control yet.
				// MasterControlsGenerated is filled when WriteASCXPage finishes, so a child
				// linking back to a table already written is skipped. The name is removed only
				// after the recursion.
				if (DependantControlsToGenerate.Contains(childTable.LinkedTableName) && !MasterControlsGenerated.Contains(childTable.LinkedTableName))
				{
					WritePage((site.classTable)(site.CurrentSite.arraylistAllTables[site.CurrentSite.getTableID(childTable.LinkedTableName)]));
					WriteDependantControls((site.classTable)(site.CurrentSite.arraylistAllTables[site.CurrentSite.getTableID(childTable.LinkedTableName)]));//recursive to control dependant upon new table
					DependantControlsToGenerate.Remove(childTable.LinkedTableName);//remove table preventing a table's pages from being generated twice.
				}
			}
		}
		
		/// <summary>
		/// gets the validation code for the client side of a column
		/// </summary>
		/// <param name="ColumnClass">column in the table</param>
		/// <returns>javascript client side code for validation</returns>
		internal string GetValidationClientCode(site.classColumns ColumnClass)
		{			
			//textbox - specification of either validation
			string ClientCode=site.CurrentSite.getMethodClientCode(ColumnClass.ValidateAsFunction.FormatMethodIndex);
			//set these variables - before setting statics
			ClientCode=MergeCustomSettings(ClientCode,(ArrayList)ColumnClass.ValidateAsFunction.aValidateAsOptions[0]);
			return ClientCode;
		}		
		
		internal string GetValidationServerCode(site.classColumns ColumnClass)
		{
			string CS=site.CurrentSite.getMethodServerCode(ColumnClass.ValidateAsFunction.FormatMethodIndex);
			//set these variables
			CS=MergeCustomSettings(CS,(ArrayList)ColumnClass.ValidateAsFunction.aValidateAsOptions[1]);
			return CS;
		}
		/// <summary>
		/// write the page for a specified table
		/// </summary>
		/// <param name="TableClass">table they page is based on</param>
		private void WritePage(site.classTable TableClass)
		{

			WriteASPXPage(TableClass);
			
			WriteASCXPage(TableClass);
		}
		/// <summary>
		/// Write the ASPX page for a table
		/// </summary>
		/// <param name="TableClass">The table the page is based on</param>
		private void WriteASPXPage(site.classTable TableClass)
		{//CONTENT REPLACEMENT _ FORMAT _ THE master copy to be dependant upon the master page class
			string ASPXfile=SetStatics(ASPXPageContainer_ASPX);
			string CodeBehindFile=SetStatics(ASPXPageContainer_ASPX_CS);	
			string ControlName=MakeSafe(TableClass.TableName)+"_view";
			ASPXfile=ASPXfile.Replace("[REPLACE_CLASSNAME]",ControlName);
			ASPXfile=ASPXfile.Replace("[REPLACE_PAGENAME]",ControlName);
			ASPXfile=ASPXfile.Replace("[REPLACE_TITLE]",site.CurrentSite.SiteName+ "- view "+TableClass.ConfiguredName);
			ASPXfile=ASPXfile.Replace("[REPLACE_PAGE_SCRIPTS]","");
			ASPXfile=ASPXfile.Replace("[REPLACE_ONLOADSCRIPTS]","");
			ASPXfile=ASPXfile.Replace("[REPLACE_LEVEL]",@"../");////
			// Registers the control from Controls\<table>_view.ascx, the file WriteASCXPage writes
			// under pages\controls.
			ASPXfile=ASPXfile.Replace("[REPLACE_CONTROLS]",((@"<%@ Register TagPrefix=""")+MakeSafe(TableClass.TableName)+(@"_CONTROL"" TagName=""")+ControlName+((@""" Src=""Controls\")+ControlName+(@".ascx""%>"))));
			ASPXfile=ASPXfile.Replace("[REPLACE_ONLOADSCRIPTS]","");
			string HTML=((@"<form id=""")+MakeSafe(TableClass.TableName)+(@"_Form"" method=""post"" runat=""server"">")+Environment.NewLine);
			HTML=HTML+((@"<"+MakeSafe(TableClass.TableName)+"_CONTROL:")+MakeSafe(TableClass.TableName)+(@"_view id="""+MakeSafe(TableClass.TableName)+@"_CONTROL"" runat=""server"" />")+Environment.NewLine);
			HTML=HTML+(@"</form>");
			ASPXfile=ASPXfile.Replace("[REPLACE_HTML_CONTENT]",HTML);
			
			ASPXfile=ASPXfile.Replace("[REPLACE_PAGESCRIPT]","");



			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_CLASSNAME]",MakeSafe(TableClass.TableName)+"_view");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_PAGENAME]",MakeSafe(TableClass.TableName)+"_view");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_OVERRIDE_SECURITY]","false");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_ADDITIONAL_NAMESPACES]","");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_PAGE_GLOBALS]","");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_PAGE_ELEMENTS]","");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_PAGE_LOAD]","");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_PAGE_CODE]","");
			CodeBehindFile=CodeBehindFile.Replace("[REPLACE_PAGE_INIT]","");			

			WriteContent(@"pages\"+MakeSafe(TableClass.TableName)+"_view.aspx",ASPXfile);   
			WriteContent(@"pages\"+MakeSafe(TableClass.TableName)+"_view.aspx.cs",CodeBehindFile); 
		}
		/// <summary>
		/// Write the ASCX page for the table.
		/// </summary>
		/// <param name="TableClass">The table the page should be based on.</param>
		/// <exception cref="System.ArgumentException">If no column exists with the supplied criteria</exception>
		private void WriteASCXPage(site.classTable TableClass)
		{//[REPLACE_CLASSNAME] is the concatenation of the table name and view (without spaces)
			// The class name ends in "_VIEW", while the generated files and the Register directive
			// in WriteASPXPage use "_view". Child fields in other controls are declared with the
			// "_VIEW" class name.
			string ControlName=MakeSafe(TableClass.TableName)+"_VIEW";
			
			string Newline =Environment.NewLine;//replace environment.newline with newline
			
			//merge all of the code together before replacing variables
			string ControlCS=MergeFields(ASCXControlTemplate_ASCX_CS,HTMLBody_ASPX_CS,true);
			string ControlASCX=MergeFields(ASCXControlTemplate_ASCX,HTMLBody_ASPX,true);

			//SET FIELDS THAT WILL NEVER BE CHANGED AS THEY ARE STATIC
			ControlCS=SetStatics(ControlCS);
			ControlASCX=SetStatics(ControlASCX);
			
			#region Setting up table attributes
			ControlCS=ControlCS.Replace("[REPLACE_VIEW_SQL]",TableClass.MasterQuery.sMasterQuery);
			ControlCS=ControlCS.Replace("[REPLACE_HASSEARCHTOOLS]",(TableClass.HasSearchTools).ToString().ToLower());
			ControlCS=ControlCS.Replace("[REPLACE_LOCALE]",site.CurrentSite.LocaleString);
			
			
			//CS FILE
			ControlCS=ControlCS.Replace("[REPLACE_CLASSNAME]",ControlName);
	
			//ASCX FILE
			ControlASCX=ControlASCX.Replace("[REPLACE_TITLE]",TableClass.ConfiguredName);////
			ControlASCX=ControlASCX.Replace("[REPLACE_PAGESIZE]",TableClass.PageSize.ToString());
			ControlASCX=ControlASCX.Replace("[REPLACE_VIEWNAME]",ControlName);
			ControlASCX=ControlASCX.Replace("[REPLACE_CLASSNAME]",ControlName);
			#endregion
			//->ITERATE_COLUMNS
			string ParsedColumnName="";
			string ColumnText="";
			string ColumnHTML="";
			string SearchHTML="";
			string DeleteParametersCS="";
			int iColumnCount=0;
			int viewDetailCount=0;
			int editColumnCount=0;
			int insertColumnCount=0;
			int searchColumnCount=0;
			// InsertSQL, UpdateSQL and DeleteSQL are instance fields that GetInsertMethod and
			// GetUpdateMethod extend during the column loop, so they are reset here for each
			// table. Only "SQL SERVER" and "MYSQL" set them; any other server type leaves the
			// previous table's statements in place. SQL Server names are bracketed, MySQL names
			// are bare.
			if (site.CurrentSite.ServerType=="SQL SERVER"){//basic SQL server insert and update queries - made in order to construct ontop of.
				InsertSQL="INSERT INTO ["+TableClass.TableName+"] ([REPLACE_COLUMNNAMES]) VALUES ([REPLACE_COLUMNVALUES])";
				UpdateSQL="UPDATE ["+TableClass.TableName+"] SET [REPLACE_NAMEVALUES] WHERE ";
				DeleteSQL="DELETE FROM ["+TableClass.TableName+"] WHERE ";
			}
			if (site.CurrentSite.ServerType=="MYSQL"){
				InsertSQL="INSERT INTO "+TableClass.TableName+" ([REPLACE_COLUMNNAMES]) VALUES ([REPLACE_COLUMNVALUES])";
				UpdateSQL="UPDATE "+TableClass.TableName+" SET [REPLACE_NAMEVALUES] WHERE ";
				DeleteSQL="DELETE FROM "+TableClass.TableName+" WHERE ";
			}
			string viewHTML=@"<table class=""detail"">";
			string editHTML=@"<table class=""edit"">";
			string insertHTML=@"<table class=""insert"">";
			#region view properties
			if (TableClass.HasDetailPage){

				ColumnHTML=ColumnHTML+@"<asp:ButtonColumn ItemStyle-CssClass=""ButtonColumnView"" Text=""View"" CommandName=""view""></asp:ButtonColumn>"+Newline;
			}
			#endregion
			// Emits columns in iOrder sequence. For each i from 0 to Count+1, the first column
			// with that iOrder is processed and the inner loop breaks. Example: 3 columns give i =
			// 0..4. A column whose iOrder lies outside that range, or repeats an earlier column's
			// iOrder, is never emitted.
			for(int i=0;i<TableClass.Columns.Count+2;i++){//iterate columns in order number
				foreach (site.classColumns ColumnClass in TableClass.Columns)
				{
					#region order determination
					if (ColumnClass.iOrder==i)
					{
						#region get column name - inc aliases and functions
						// If the master query names the column through a "REPLACE_<name>" alias
						// followed by a space or comma (compared in upper case), bind to that
						// alias; otherwise bind to the bracketed column name. Example: column
						// Price with "AS REPLACE_PRICE," in the query gives "REPLACE_Price".
						if (TableClass.MasterQuery.sMasterQuery.ToUpper().IndexOf("REPLACE_"+ColumnClass.ColumnName.ToUpper()+" ")==-1 &&  TableClass.MasterQuery.sMasterQuery.ToUpper().IndexOf("REPLACE_"+ColumnClass.ColumnName.ToUpper()+",")==-1)
						{
							ParsedColumnName="["+ColumnClass.ColumnName+"]";
						}
						else
						{
							ParsedColumnName="REPLACE_"+ColumnClass.ColumnName;						
						}
						#endregion
						#region Adding Delete Parameters
						// Without an identity column every non-restricted column becomes a WHERE
						// term. The terms use positional "?" markers, so each "col=? AND " must be
						// appended in the same order as its AddParameter line in
						// DeleteParametersCS.
						if (TableClass.IdentityColumn=="" && !RestrictedTypes.Contains(ColumnClass.sBackupDataType.ToLower()))
						{
							DeleteSQL=DeleteSQL+(site.CurrentSite.ServerType=="MYSQL" ? ColumnClass.ColumnName : "["+ColumnClass.ColumnName+"]")+"=? AND ";
							DeleteParametersCS=DeleteParametersCS+"					library.Current.AddParameter(OdbcType."+GetDBType(ColumnClass.sBackupDataType)+","+ColumnClass.FieldIsNullable.ToString().ToLower()+",\""+ColumnClass.DisplayColumnAs+"\",\""+ColumnClass.ColumnName+"\","+ColumnClass.Precision+","+ColumnClass.Scale+","+ColumnClass.MaxLength+", ref sqlCmd, ref Failed, ref Message,DV[iDeleteRow][\""+ColumnClass.ColumnName+"\"],true);\n";
						}
						#endregion
						#region general printing in Grids
						if (ColumnClass.IncludeOnViewPage)
						{
							// Image and binary columns get an empty sort expression, so their
							// header does not sort.
							if (ColumnClass.DataType.ToUpper()!="IMAGE" && ColumnClass.DataType.ToUpper().IndexOf("BINARY")==-1)
							{
								ColumnHTML=ColumnHTML+@"<asp:TemplateColumn SortExpression="""+ParsedColumnName+@""" HeaderText="""+ColumnClass.DisplayColumnAs+@""">"+Newline;
							}
							else
							{
								ColumnHTML=ColumnHTML+@"<asp:TemplateColumn SortExpression="""" HeaderText="""+ColumnClass.DisplayColumnAs+@""">"+Newline;
							}
							ColumnHTML=ColumnHTML+@"<ItemTemplate>"+GetDisplayMethod(ColumnClass,ref ControlCS,ParsedColumnName)+@"</ItemTemplate>"+Newline;
							if (TableClass.InGridEditing)
								{
									// GetUpdateMethod appends to UpdateSQL and merges code into
									// ControlCS, so it must run once per column. It runs here in
									// grid mode, and in the edit table below only when grid
									// editing is off.
									ColumnHTML=ColumnHTML+@"<EditItemTemplate><span style=""white-space:nowrap;"">"+GetUpdateMethod(ColumnClass,ref ControlCS,TableClass)+@"</span></EditItemTemplate>"+Newline;									
								}
							ColumnHTML=ColumnHTML+@"</asp:TemplateColumn>"+Newline;
						}
						#endregion
						if (TableClass.HasSearchTools && ColumnClass.IncludeInSearch)
						{
							// Search cells are laid out SearchPanelWidth per row. A <tr> opens
							// when the count is 0 and closes when the count reaches the width.
							// Example: width 2 with 3 searchable columns gives one full row and a
							// second row holding one cell, leaving the count at 1.
							if (searchColumnCount==0) //if no columns have been added yet, the group is not complete
							{
								SearchHTML=SearchHTML+"<tr class=\"searchrow\">";
							}
							string ControlHTML=GetSearchMethod(ColumnClass,ref ControlCS,TableClass);
							if (ControlHTML!="")//if valid
							{
								SearchHTML=SearchHTML+@"<td class=""searchcolumn"">"+ColumnClass.DisplayColumnAs+@"</td><td class=""searchinput"">"+ControlHTML+@"</td>";
								searchColumnCount=searchColumnCount+1;
								if (searchColumnCount==site.CurrentSite.SearchPanelWidth)//searcg panel width - if reach row width, new row
								{
									SearchHTML=SearchHTML+@"</tr>";
									searchColumnCount=0;
								}
							}
						}

						#region add to view page
						if (TableClass.HasDetailPage && ColumnClass.IncludeOnDetailPage)
						{
							viewHTML=viewHTML+@"<tr class=""detailrow""><td width=20% nowrap>"+ColumnClass.DisplayColumnAs+@"</td><td>"+GetViewMethod(ColumnClass,ref ControlCS,ParsedColumnName)+@"</td></tr>";
							viewDetailCount=viewDetailCount+1;
						}						
						#endregion
						#region add to edit
						ColumnText=ColumnClass.DisplayColumnAs;
						if (ColumnClass.ValidateAsFunction.FormatMethodIndex!=27 && !ColumnClass.FieldIsNullable)//if checkbox - required field handled in validationcontrol; a nullable field is not required
						{
							ColumnText+=" <span class=\"RequiredFieldFlag\">*</span>";
						}
						if (ColumnClass.IncludeOnEditPage && !TableClass.InGridEditing)
						{
							
							editHTML=editHTML+@"<tr class=""editrow""><td width=20% nowrap>"+ColumnText+@"</td><td>"+GetUpdateMethod(ColumnClass,ref ControlCS,TableClass)+@"</td></tr>";
							editColumnCount=editColumnCount+1;
						}						
						#endregion
						#region add to insert
						if (ColumnClass.IncludeOnInsertPage)
						{
							insertHTML=insertHTML+@"<tr class=""insertrow""><td width=20% nowrap>"+ColumnText+@"</td><td>"+GetInsertMethod(ColumnClass,ref ControlCS,TableClass)+@"</td></tr>";
							insertColumnCount=insertColumnCount+1;
						}						
						#endregion
						iColumnCount=iColumnCount+1;//on to next column
						break;//break from foreach loop through columns because no need to go through anymore columns
					}
					#endregion
				}
			}
		
			#region insert child controls
			// Each child table adds a link column to the grid, a field of the child's control
			// type, its init code and a Reference directive.
			if (GenerateChildren){
				string HTML="";
				string Control="";
				foreach (site.classChildTables childTable in TableClass.ChildTables)
				{
					ColumnHTML=ColumnHTML+@"<asp:TemplateColumn SortExpression="""" HeaderText="""+childTable.ColumnText+@"""><ItemTemplate>"+Newline;
					// id joins the view name, linked table and linked key. It names the field
					// declared below and replaces [REPLACE_CHILD_CONTROL_NAME] in the child
					// interface code, so all three must agree. The LinkButton id appends
					// SourceKeyColumnName to it.
					string id=ControlName+"_"+MakeSafe(childTable.LinkedTableName)+"_"+MakeSafe(childTable.LinkedKeyColumn);
					HTML=@"<asp:LinkButton CommandName=""ShowChild_"+MakeSafe(childTable.LinkedTableName)+@""" id="""+id+childTable.SourceKeyColumnName+@""" runat=""server"">";
					// The key value lands in a JavaScript single-quoted string inside an HTML
					// attribute. Backslashes are doubled before quotes are escaped, so the added
					// backslash is not doubled again, and then the whole value is attribute
					// encoded. Example: O'Brien becomes O\'Brien. The table and key names have
					// their single quotes doubled instead.
					HTML=HTML+@"<span class=""ChildTableLink"" onClick=""" + ControlName + @"SetChildQuery('"+childTable.LinkedKeyColumn.Replace("'","''")+@"','<%#System.Web.HttpUtility.HtmlAttributeEncode(DataBinder.Eval(Container, "+@"""DataItem."+childTable.SourceKeyColumnName+@""").ToString().Replace(""\\"",""\\\\"").Replace(""'"",""\\'"")) %>'"+",'"+childTable.LinkedTableName.Replace("'","''")+@"')"">";
					HTML=HTML+childTable.ColumnText;
					HTML=HTML+@"</span>";
					HTML=HTML+@"</asp:LinkButton>";
					ColumnHTML=ColumnHTML+HTML;
					ColumnHTML=ColumnHTML+@"</ItemTemplate></asp:TemplateColumn>";
					ControlCS=ControlCS.Replace("[REPLACE_PAGE_GLOBALS]",MakeSafe(childTable.LinkedTableName)+"_VIEW "+id+";"+Newline+"[REPLACE_PAGE_GLOBALS]");

					Control=ChildControlInterface;
					Control=Control.Replace("[REPLACE_CHILD_CONTROL_NAME]",id);
					Control=Control.Replace("[REPLACE_LINKED_CONTROL_NAME]",MakeSafe(childTable.LinkedTableName));
					Control=Control.Replace("[REPLACE_LINKED_TABLE_NAME]",childTable.LinkedTableName.Replace("'","''"));
					Control=Control.Replace("[REPLACE_VIEWNAME]",ControlName);
					ControlCS=ControlCS.Replace("[REPLACE_PAGE_ONINIT]",Control+Newline+"[REPLACE_PAGE_ONINIT]");
					// The Reference directive lets this control compile against the child
					// control's class.
					ControlASCX=ControlASCX.Replace("[REPLACE_CONTROL_REFERENCES]",@"<%@ Reference Control=""" + MakeSafe(childTable.LinkedTableName) + @"_view.ascx"" %>" +Newline+"[REPLACE_CONTROL_REFERENCES]");
				}
			}
			#endregion

			#region final formatting for CS File
			//* needs to update the SQL in the CS file based on information
			InsertSQL=InsertSQL.Replace("[REPLACE_COLUMNNAMES]","");//remove the end fragments
			InsertSQL=InsertSQL.Replace("[REPLACE_COLUMNVALUES]","");//remove the end fragments
			// Each inserted column left "name, " and "?, " before its placeholder, so once the
			// placeholders are gone both lists end in ", )". Example: "([a], [b], ) VALUES (?, ?,
			// )" becomes "([a], [b]) VALUES (?, ?)".
			InsertSQL=InsertSQL.Replace(", )",")");//remove the end fragments	
			UpdateSQL=UpdateSQL.Replace("[REPLACE_NAMEVALUES]","");//remove the end fragments
			// Each SET term ends in ", " and the statement goes on with " WHERE ", which leaves
			// the double space matched here. Example: "SET [a]= ?, [b]= ?,  WHERE " becomes "SET
			// [a]= ?, [b]= ? WHERE ". WHERE terms added during the column loop follow it and are
			// not touched.
			UpdateSQL=UpdateSQL.Replace(",  WHERE "," WHERE ");//remove the last encased section	
			
			if(TableClass.IdentityColumn!="")//specified by querybuilder
			{
				// With an identity column, the WHERE clause compares only that column. Its value
				// is spliced into the generated C# as a concatenation through
				// library.Current.Dequote, and brackets are stripped because the row is read by
				// the bare column name.
				DeleteSQL=DeleteSQL+TableClass.IdentityColumn+@"='""+library.Current.Dequote("+@"DV[iDeleteRow][""" + TableClass.IdentityColumn.Replace("[","").Replace("]","") + @"""].ToString())+""'";
				ControlCS=ControlCS.Replace("[REPLACE_UPDATE_PREPARE]",@"				ViewState[""" + ControlName + @"_EDITROWID""]=iEditRow.ToString();" +Newline+"[REPLACE_UPDATE_PREPARE]");
				UpdateSQL=UpdateSQL+TableClass.IdentityColumn+@"='""+library.Current.Dequote("+@"DV[iEditRow][""" + TableClass.IdentityColumn.Replace("[","").Replace("]","") + @"""].ToString())+""'";
			}
			else
			{
				ControlCS=ControlCS.Replace("[REPLACE_UPDATE_PREPARE]",@"				ViewState[""" + ControlName + @"_EDITROWID""]=iEditRow.ToString();" +Newline+"[REPLACE_UPDATE_PREPARE]");
			}
			//set the editrowid
			ControlCS=ControlCS.Replace("[REPLACE_EDITROWID]",@"int.Parse(ViewState[""" + ControlName + @"_EDITROWID""].ToString())");
			
			//clean up deleteparameters
			UpdateSQL=UpdateSQL+"|||";
			UpdateSQL=UpdateSQL.Replace("AND |||","");
			UpdateSQL=UpdateSQL.Replace("|||","");
			
			DeleteSQL=DeleteSQL+"|||";
			DeleteSQL=DeleteSQL.Replace("AND |||","");
			DeleteSQL=DeleteSQL.Replace("|||","");
			
			// The statement is split on "=" and rebuilt as one strSQL+= line per part, with "="
			// restored on all parts but the last, so the lines join back to the same text. The
			// identity fragment carries its own quotes, so at run time it closes the literal and
			// concatenates the row value. Example: UPDATE [T] SET [a]= ? WHERE id='"+X+"' becomes
			// lines adding "UPDATE [T] SET [a]=", " ? WHERE id=" and "'"+X+"'".
			string[] sqlParts=UpdateSQL.Split(@"=".ToCharArray());
			string sqlCode=@"			strSQL="""";"+Newline;//set SQL to blank string! required first
			for (int partIndex=0;partIndex<sqlParts.Length;partIndex++)
			{
				if (partIndex<sqlParts.Length-1)
				{
					sqlCode=sqlCode+"			strSQL+=\""+sqlParts[partIndex]+"=\";"+Newline;
				}
				else
				{
					sqlCode=sqlCode+"			strSQL+=\""+sqlParts[partIndex]+"\";"+Newline;
				}
			}
			// In this method only the update statement is swapped for TrialVersionCode in trial
			// mode; delete and insert SQL are written either way.
			if (site.CurrentSite.FullVersion)
			{
				ControlCS=ControlCS.Replace("[REPLACE_UPDATE_SQL]",sqlCode);				
			}
			else
			{
				ControlCS=ControlCS.Replace("[REPLACE_UPDATE_SQL]",TrialVersionCode);
			}
			sqlParts=DeleteSQL.Split(@"=".ToCharArray());
			sqlCode=@"			strSQL="""";"+Newline;//set SQL to blank string! required first
			for (int partIndex=0;partIndex<sqlParts.Length;partIndex++)
			{
				if (partIndex<sqlParts.Length-1)
				{
					sqlCode=sqlCode+"			strSQL+=\""+sqlParts[partIndex]+"=\";"+Newline;
				}
				else
				{
					sqlCode=sqlCode+"			strSQL+=\""+sqlParts[partIndex]+"\";"+Newline;
				}
			}
			ControlCS=ControlCS.Replace("[REPLACE_DELETE_SQL]",sqlCode);
			sqlParts=InsertSQL.Split(@",".ToCharArray());
			sqlCode=@"			strSQL="""";"+Newline;//set SQL to blank string! required first
			for (int partIndex=0;partIndex<sqlParts.Length;partIndex++)
			{
				if (partIndex<sqlParts.Length-1)
				{
					sqlCode=sqlCode+"			strSQL+=\""+sqlParts[partIndex]+",\";"+Newline;
				}
				else
				{
					sqlCode=sqlCode+"			strSQL+=\""+sqlParts[partIndex]+"\";"+Newline;
				}
			}
			ControlCS=ControlCS.Replace("[REPLACE_INSERT_SQL]",sqlCode);
			#endregion
			#region final formatting for ASCX Control
			if (TableClass.HasDetailPage)
			{
				viewHTML=viewHTML+"</table>" ;
			}

			ControlASCX=ControlASCX.Replace("[REPLACE_VIEW_ITEM_HTML]",viewHTML);
			ControlASCX=ControlASCX.Replace("[REPLACE_EDIT_ITEM_HTML]",editHTML);
			ControlASCX=ControlASCX.Replace("[REPLACE_INSERT_ITEM_HTML]",insertHTML);
			#region Adding the buttons for edit/delete
			if (TableClass.InGridEditing)
			{
				ColumnHTML=ColumnHTML+@"<asp:EditCommandColumn ItemStyle-CssClass=""ButtonColumnEdit"" ButtonType=""LinkButton"" UpdateText=""Update"" CancelText=""Cancel"" EditText=""Edit""></asp:EditCommandColumn>";
			}
			else
			{
				ColumnHTML=ColumnHTML+@"<asp:ButtonColumn ItemStyle-CssClass=""ButtonColumnEdit"" Text=""Edit"" CommandName=""EditItem""></asp:ButtonColumn>"+Newline;
			}
			ColumnHTML=ColumnHTML+@"<asp:TemplateColumn ItemStyle-CssClass=""ButtonColumnDelete""><ItemTemplate><asp:LinkButton id=""lbtnDelete"" runat=""server"" Text=""Delete"" CommandName=""Delete"" CausesValidation=""False"" /></ItemTemplate></asp:TemplateColumn>"+Newline;

			#region optional put confirm javascript in columns
			// Wires a client confirm onto lbtnDelete as each row is bound. The id must match the
			// one in the delete column above.
			if (TableClass.ConfirmDelete)
			{		
				ControlCS=ControlCS.Replace("[REPLACE_ITEM_DATABOUND]","LinkButton lbtnTemp= (LinkButton) e.Item.FindControl(\"lbtnDelete\");"+Newline+"lbtnTemp.Attributes.Add(\"onclick\",\"return ConfirmDelete();\");"+Newline+"[REPLACE_ITEM_DATABOUND]");	
			}
			#endregion
			#endregion
			#endregion
			#region finishing CS Replacements
			ControlCS=ControlCS.Replace("[REPLACE_VIEWNAME]",ControlName);
			ControlCS=ControlCS.Replace("[REPLACE_TABLE_NAME]",MakeSafe(TableClass.TableName)+"_view");
			#region Search Controls
			if(TableClass.HasSearchTools)
			{
				if (searchColumnCount==0)
				{
					SearchHTML=SearchHTML+(@"<tr><td colspan="+site.CurrentSite.SearchPanelWidth*2+">");
				}
				else
				{
					// Pads the last open row. Each search column takes two cells, label and input.
					// Example: width 3 with 1 column placed gives colspan=4. When the count is 0,
					// a new row spanning width*2 cells is opened instead.
					int remainingCells=site.CurrentSite.SearchPanelWidth-searchColumnCount;
					SearchHTML=SearchHTML+(@"<td colspan="+remainingCells*2+">");//space out - use count of columns already included
					//remaining columns * 2 (1 for display,1 for column)
				}
			}
			#endregion
			#region fields
			
			ControlASCX=ControlASCX.Replace("[REPLACE_COLUMNS]",ColumnHTML);

			ControlASCX=ControlASCX.Replace("[REPLACE_SEARCH_CONTROLS]",SearchHTML);
			ControlCS=ControlCS.Replace("[REPLACE_HAS_IDENTITY]",(TableClass.IdentityColumn!="").ToString().ToLower());
			ControlCS=ControlCS.Replace("[REPLACE_SEARCH_CODE]","");

			ControlCS=ControlCS.Replace("[REPLACE_CONTROLID]",ControlName);
			if (site.CurrentSite.ServerType=="MYSQL")
			{
				ControlCS=ControlCS.Replace("[REPLACE_IS_MYSQL]","true");
			}
			else
			{
				ControlCS=ControlCS.Replace("[REPLACE_IS_MYSQL]","false");
			}

			ControlASCX=ControlASCX.Replace("[REPLACE_CONTROLID]",ControlName);
			ControlASCX=ControlASCX.Replace("[REPLACE_VIEWNAME]",ControlName);
			ControlASCX=ControlASCX.Replace("[REPLACE_CONTROL_CONTENT]","");
			ControlASCX=ControlASCX.Replace("[REPLACE_CONTROLONLOAD]","");
			

			#endregion

			// Removes every placeholder the Preserve merges kept alive. This block must run after
			// all column and child-control code has been merged; a merge placed after it finds no
			// placeholder and its code is dropped.
			ControlCS=ControlCS.Replace("[REPLACE_ITEM_DATABOUND]","");
			ControlCS=ControlCS.Replace("[REPLACE_PAGE_GLOBALS]","");
			ControlCS=ControlCS.Replace("[REPLACE_PAGE_LOAD]","");
			ControlCS=ControlCS.Replace("[REPLACE_UPDATE_PREPARE]","");
			ControlCS=ControlCS.Replace("[REPLACE_UPDATE_GRID_PREPARE]","");
			ControlCS=ControlCS.Replace("[REPLACE_UPDATE_CODE]","");
			ControlCS=ControlCS.Replace("[REPLACE_UPDATE_WHERE]","");
			ControlCS=ControlCS.Replace("[REPLACE_INSERT_PREPARE]","");
			ControlCS=ControlCS.Replace("[REPLACE_INSERT_CODE]","");
			ControlCS=ControlCS.Replace("[REPLACE_CHILDCONTROL]","");
			ControlCS=ControlCS.Replace("[REPLACE_PAGE_INIT]","");
			ControlCS=ControlCS.Replace("[REPLACE_PAGE_CODE]","");
			ControlCS=ControlCS.Replace("[REPLACE_PAGE_ELEMENTS]","");
			ControlCS=ControlCS.Replace("[REPLACE_ADDITIONAL_NAMESPACES]","");

			ControlCS=ControlCS.Replace("[REPLACE_CODE]","");
			ControlCS=ControlCS.Replace("[REPLACE_SEARCH_PAGE_GLOBALS]","");
			ControlCS=ControlCS.Replace("[REPLACE_SEARCH_PAGE_LOAD]","");
			ControlCS=ControlCS.Replace("[REPLACE_SEARCH_PAGE_INIT]","");
			ControlCS=ControlCS.Replace("[REPLACE_SEARCH_PAGE_CODE]","");
			ControlCS=ControlCS.Replace("[REPLACE_SEARCH_PAGE_ELEMENTS]","");
			ControlCS=ControlCS.Replace("[REPLACE_SEARCH_CODE]","");
			ControlCS=ControlCS.Replace("[REPLACE_SEARCH_PREPARE]","");
			ControlCS=ControlCS.Replace("[REPLACE_VIEW_PREPARE]","");
			ControlCS=ControlCS.Replace("[REPLACE_PAGE_ONINIT]","");
			ControlASCX=ControlASCX.Replace("[REPLACE_CONTROL_REFERENCES]","");

			ControlCS=ControlCS.Replace("[REPLACE_DELETE_PARAMETERS]",DeleteParametersCS);
		
			#endregion
			WriteContent(@"pages\controls\"+MakeSafe(TableClass.TableName)+"_view.ascx.cs",ControlCS); //write .cs file
			WriteContent(@"pages\controls\"+MakeSafe(TableClass.TableName)+"_view.ascx",ControlASCX);   //then write the ASCX.
			// Records the raw table name, the same form WriteDependantControls checks, so a
			// table's control is not written twice.
			MasterControlsGenerated.Add(TableClass.TableName);
		}
			
		/// <summary>
		/// gets the display method for the config
		/// </summary>
		/// <param name="ColumnClass"></param>
		/// <param name="ASCXPageCS"></param>
		/// <param name="ParsedColumnName"></param>
		/// <returns></returns>
		internal string GetDisplayMethod(site.classColumns ColumnClass,ref string ASCXPageCS, string ParsedColumnName)
		{
			string strStyle="";
			string ControlName=MakeSafe(ColumnClass.ColumnName)+"_Display";
			string Client=site.CurrentSite.getMethodClientCode(ColumnClass.DisplayAsFunction.FormatMethodIndex);
			string Server=site.CurrentSite.getMethodServerCode(ColumnClass.DisplayAsFunction.FormatMethodIndex);
			Client=MergeCustomSettings(Client,(ArrayList)ColumnClass.DisplayAsFunction.aDisplayAsOptions[0]);
			Server=MergeCustomSettings(Server,(ArrayList)ColumnClass.DisplayAsFunction.aDisplayAsOptions[1]);
			try 
			{
				// The style is the first variable of the third option list. When either is missing
				// the exception is swallowed and the style stays empty.
				strStyle=((site.classVars)((ArrayList)ColumnClass.DisplayAsFunction.aDisplayAsOptions[2])[0]).VAR_VALUE;
			} 
			catch (Exception) {}
			Client=Client.Replace("[REPLACE_STYLE]",strStyle);
			Client=Client.Replace("[REPLACE_ID]",ControlName);
			Server=Server.Replace("[REPLACE_ID]",ControlName);
			Client=Client.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);
			Server=Server.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);
			Client=Client.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
			Server=Server.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
			// Grid cells bind through DataBinder.Eval on the container item, and the row id comes
			// from ItemIndex.
			Client=Client.Replace("[REPLACE_DATA_ELEMENT]",@"DataBinder.Eval(Container, ""DataItem."+ParsedColumnName+@""")");
			Server=Server.Replace("[REPLACE_DATA_ELEMENT]",@"DataBinder.Eval(Container, ""DataItem."+ParsedColumnName+@""")");
			Client=Client.Replace("[REPLACE_ROWID]",@"int.Parse(DataBinder.Eval(Container, ""ItemIndex"").ToString())");
			// Merged with Preserve true so the next column's display code can follow it.
			ASCXPageCS=MergeDisplayCodeFields(ASCXPageCS,Server);
			return Client;//return client code
		}
		/// <summary>
		/// Gets the HTML for the view page companion for a brouden control
		/// </summary>
		/// <param name="ColumnClass">Specified Column</param>
		/// <param name="ParsedColumnName">the column name parsed for that colmn</param>
		/// <returns>java and html code to output on a web page</returns>
		internal string GetViewMethod(site.classColumns ColumnClass,ref string ASCXPageCS,string ParsedColumnName)
		{
			string strStyle="";
			string ControlName=MakeSafe(ColumnClass.ColumnName)+"_View";
			string Client=site.CurrentSite.getMethodClientCode(ColumnClass.DisplayAsFunction.FormatMethodIndex);
			string Server=site.CurrentSite.getMethodServerCode(ColumnClass.DisplayAsFunction.FormatMethodIndex);
			Client=MergeCustomSettings(Client,(ArrayList)ColumnClass.DisplayAsFunction.aDisplayAsOptions[0]);
			Server=MergeCustomSettings(Server,(ArrayList)ColumnClass.DisplayAsFunction.aDisplayAsOptions[1]);
			try 
			{strStyle=((site.classVars)((ArrayList)ColumnClass.DisplayAsFunction.aDisplayAsOptions[2])[0]).VAR_VALUE;} 
			catch (Exception) {}
			Client=Client.Replace("[REPLACE_STYLE]",strStyle);
			Client=Client.Replace("[REPLACE_ID]",ControlName);
			Server=Server.Replace("[REPLACE_ID]",ControlName);
			Client=Client.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);
			Server=Server.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);
			Client=Client.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
			Server=Server.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
			// The detail view reads DV[iDetailRow] by the column name without brackets.
			Client=Client.Replace("[REPLACE_DATA_ELEMENT]",@"DV[iDetailRow][""" + ParsedColumnName.Replace("[","").Replace("]","") + @"""]");
			Server=Server.Replace("[REPLACE_DATA_ELEMENT]",@"DV[iDetailRow][""" + ParsedColumnName.Replace("[","").Replace("]","") + @"""]");
			Client=Client.Replace("[REPLACE_ROWID]",@"iDetailRow");
			// Each detail control adds a DataBind call to VIEW_PREPARE and keeps the placeholder
			// for the next one.
			ASCXPageCS=ASCXPageCS.Replace("[REPLACE_VIEW_PREPARE]","				"+ControlName+ ".DataBind();"+Environment.NewLine+"[REPLACE_VIEW_PREPARE]");
			ASCXPageCS=MergeViewCodeFields(ASCXPageCS,Server);
			return Client;//return client code
		}
		
		/// <summary>
		/// Gets the HTML for the view page companion for a broulden control
		/// </summary>
		/// <param name="ColumnClass">Specified Column</param>
		/// <param name="ParsedColumnName">the column name parsed for that colmn</param>
		/// <returns>java and html code to output on a web page</returns>
		internal string GetReadOnlyDisplayMethod(site.classColumns ColumnClass,ref string ASCXPageCS,string ParsedColumnName,string Suffix)
		{
			string strStyle="";
			// Suffix is appended without an underscore. Example: "Price" with "Update" gives
			// "PriceUpdate", distinct from the editable "Price_Update".
			string ControlName=MakeSafe(ColumnClass.ColumnName)+Suffix;
			string Client=site.CurrentSite.getMethodClientCode(ColumnClass.DisplayAsFunction.FormatMethodIndex);
			string Server=site.CurrentSite.getMethodServerCode(ColumnClass.DisplayAsFunction.FormatMethodIndex);
			Client=MergeCustomSettings(Client,(ArrayList)ColumnClass.DisplayAsFunction.aDisplayAsOptions[0]);
			Server=MergeCustomSettings(Server,(ArrayList)ColumnClass.DisplayAsFunction.aDisplayAsOptions[1]);
			try 
			{strStyle=((site.classVars)((ArrayList)ColumnClass.DisplayAsFunction.aDisplayAsOptions[2])[0]).VAR_VALUE;} 
			catch (Exception) {}
			Client=Client.Replace("[REPLACE_STYLE]",strStyle);
			Client=Client.Replace("[REPLACE_ID]",ControlName);
			Server=Server.Replace("[REPLACE_ID]",ControlName);
			Client=Client.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);
			Server=Server.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);
			Client=Client.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
			Server=Server.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
			Client=Client.Replace("[REPLACE_DATA_ELEMENT]",@"DV[iDetailRow][""" + ParsedColumnName.Replace("[","").Replace("]","") + @"""]");
			Server=Server.Replace("[REPLACE_DATA_ELEMENT]",@"DV[iDetailRow][""" + ParsedColumnName.Replace("[","").Replace("]","") + @"""]");
			Client=Client.Replace("[REPLACE_ROWID]",@"iDetailRow");
			ASCXPageCS=ASCXPageCS.Replace("[REPLACE_VIEW_PREPARE]","				"+ControlName+ ".DataBind();"+Environment.NewLine+"[REPLACE_VIEW_PREPARE]");
			ASCXPageCS=MergeViewCodeFields(ASCXPageCS,Server);
			return Client;//return client code
		}
		
		/// <summary>
		/// Gets the HTML for the Edit page companion for a broulden control
		/// </summary>
		/// <param name="ColumnClass">Specified Column</param>
		/// <param name="ParsedColumnName">the column name parsed for that colmn</param>
		/// <returns>java and html code to output on a web page</returns>
		internal string GetUpdateMethod(site.classColumns ColumnClass,ref string ASCXPageCS,site.classTable TableClass)
		{//bool is grid mode
			string ParsedColumnName="";
			//Get the column name
			if (TableClass.MasterQuery.sMasterQuery.ToUpper().IndexOf("REPLACE_"+ColumnClass.ColumnName.ToUpper()+" ")==-1 &&  TableClass.MasterQuery.sMasterQuery.ToUpper().IndexOf("REPLACE_"+ColumnClass.ColumnName.ToUpper()+",")==-1)
			{
				ParsedColumnName="["+ColumnClass.ColumnName+"]";
			}
			else
			{
				ParsedColumnName="REPLACE_"+ColumnClass.ColumnName;						
			}
			bool gridMode=TableClass.InGridEditing;
			string BaseColumnName=ColumnClass.ColumnName;
			string strStyle="";
			string ControlName=MakeSafe(ColumnClass.ColumnName)+"_Update";
			string ControlClient="";
			string ControlServer="";
			string ValidationControl="";
			string ValidationServer="";
			if (ColumnClass.IncludeOnEditPage)
			{//width for not grid mode check and coder specified, extra condition for grid mode edit!
				ControlClient= site.CurrentSite.getMethodClientCode(ColumnClass.EditAsFunction.FormatMethodIndex);
				ControlClient=MergeCustomSettings(ControlClient,(ArrayList)ColumnClass.EditAsFunction.aEditAsOptions[0]);
				// GetValidationClientCode already applies this option list. The second pass only
				// changes text when a substituted value itself holds a variable name.
				ValidationControl=MergeCustomSettings(GetValidationClientCode(ColumnClass),(ArrayList)ColumnClass.ValidateAsFunction.aValidateAsOptions[0]);
				
				ControlServer=site.CurrentSite.getMethodServerCode(ColumnClass.EditAsFunction.FormatMethodIndex);
				ControlServer=MergeCustomSettings(ControlServer,(ArrayList)ColumnClass.EditAsFunction.aEditAsOptions[1]);
				ValidationServer=MergeCustomSettings(GetValidationServerCode(ColumnClass),(ArrayList)ColumnClass.ValidateAsFunction.aValidateAsOptions[1]);
			
				try 
				{strStyle=((site.classVars)((ArrayList)ColumnClass.EditAsFunction.aEditAsOptions[2])[0]).VAR_VALUE;} 
				catch (Exception) {}
				ControlClient=ControlClient.Replace("[REPLACE_STYLE]",strStyle);
				ControlClient=ControlClient.Replace("[REPLACE_MAXLENGTH]",ColumnClass.MaxLength);
				ControlClient=ControlClient.Replace("[REPLACE_DATEFORMAT]",site.CurrentSite.DateFormat);
				ControlClient=ControlClient.Replace("[REPLACE_NULLABLE]",ColumnClass.FieldIsNullable.ToString().ToLower());
				ControlClient=ControlClient.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
				ControlClient=ControlClient.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);//replace column name on client 
				
				//Parse Validation Client
				ValidationControl=ValidationControl.Replace("[REPLACE_MAXLENGTH]",ColumnClass.MaxLength);
				ValidationControl=ValidationControl.Replace("[REPLACE_DATEFORMAT]",site.CurrentSite.DateFormat);
				ValidationControl=ValidationControl.Replace("[REPLACE_NULLABLE]",ColumnClass.FieldIsNullable.ToString().ToLower());
				ValidationControl=ValidationControl.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
				ValidationControl=ValidationControl.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);//replace column name on client 
				ValidationControl=ValidationControl.Replace("[REPLACE_DISPLAYAS]",ColumnClass.DisplayColumnAs);//replace column name on client 
				
				//Parse CS
				ControlServer=ControlServer.Replace("[REPLACE_DATEFORMAT]",site.CurrentSite.DateFormat);
				ControlServer=ControlServer.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
				ControlServer=ControlServer.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);//replace column name on client 
				ControlServer=ControlServer.Replace("[REPLACE_SQL]",ColumnClass.CustomQuery.sSelect);//replace column SQL - for labels etc on server side
				ControlServer=ControlServer.Replace("[REPLACE_NULLABLE]",ColumnClass.FieldIsNullable.ToString().ToLower());
				ControlServer=ControlServer.Replace("[REPLACE_DATATYPE]",GetDBType(ColumnClass.sBackupDataType));
				ControlServer=ControlServer.Replace("[REPLACE_PRECISION]",ColumnClass.Precision.ToString());
				ControlServer=ControlServer.Replace("[REPLACE_SCALE]",ColumnClass.Scale.ToString());
				ControlServer=ControlServer.Replace("[REPLACE_MAXLENGTH]",ColumnClass.MaxLength);
				ControlServer=ControlServer.Replace("[REPLACE_DISPLAYAS]",ColumnClass.DisplayColumnAs);//replace column SQL - for labels etc on server side
				
				//Parse Validation CS
				ValidationServer=ValidationServer.Replace("[REPLACE_DATEFORMAT]",site.CurrentSite.DateFormat);
				ValidationServer=ValidationServer.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
				ValidationServer=ValidationServer.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);//replace column name on client 
				ValidationServer=ValidationServer.Replace("[REPLACE_SQL]",ColumnClass.CustomQuery.sSelect);//replace column SQL - for labels etc on server side
				ValidationServer=ValidationServer.Replace("[REPLACE_NULLABLE]",ColumnClass.FieldIsNullable.ToString().ToLower());
				ValidationServer=ValidationServer.Replace("[REPLACE_DATATYPE]",GetDBType(ColumnClass.sBackupDataType));
				ValidationServer=ValidationServer.Replace("[REPLACE_PRECISION]",ColumnClass.Precision.ToString());
				ValidationServer=ValidationServer.Replace("[REPLACE_SCALE]",ColumnClass.Scale.ToString());
				ValidationServer=ValidationServer.Replace("[REPLACE_MAXLENGTH]",ColumnClass.MaxLength);
				ValidationServer=ValidationServer.Replace("[REPLACE_DISPLAYAS]",ColumnClass.DisplayColumnAs);//replace column SQL - for labels etc on server side
				
				// In grid mode the server code reaches the control through FindControl on the edit
				// item, since the control lives inside the grid row. The form uses the control
				// field directly.
				if (gridMode)//different names on edit - grid if grid is on and not grid is off
				{//viewGrid.Items[viewGrid.EditItemIndex].FindControl("ID")
					ControlServer=ControlServer.Replace("[REPLACE_ID]",""+ControlName);//include brackets as is added in final round body ("')
					ControlServer=ControlServer.Replace("[REPLACE_CONTROL_EDIT_REFERENCE]","viewGrid.Items[viewGrid.EditItemIndex].FindControl(\""+ControlName+"\")");
					ValidationServer=ValidationServer.Replace("[REPLACE_ID]",""+ControlName);//include brackets as is added in final round body ("')
					ValidationServer=ValidationServer.Replace("[REPLACE_CONTROL_EDIT_REFERENCE]","viewGrid.Items[viewGrid.EditItemIndex].FindControl(\""+ControlName+"\")");

					ControlClient=ControlClient.Replace("[REPLACE_ID]",""+ControlName);//format with style of control
					ControlClient=ControlClient.Replace("[REPLACE_ROWID]",@"DataBinder.Eval(Container, ""ItemIndex"")");//so scripts arnt misc
					
					ValidationControl=ValidationControl.Replace("[REPLACE_ID]",""+ControlName);//format with style of control
					ValidationControl=ValidationControl.Replace("[REPLACE_ROWID]",@"DataBinder.Eval(Container, ""ItemIndex"")");
				}
				else
				{
					ControlServer=ControlServer.Replace("[REPLACE_ID]",ControlName);//format with style of control
					ControlServer=ControlServer.Replace("[REPLACE_CONTROL_EDIT_REFERENCE]",ControlName);//format with style of control
					ValidationServer=ValidationServer.Replace("[REPLACE_ID]",ControlName);//format with style of control
					ValidationServer=ValidationServer.Replace("[REPLACE_CONTROL_EDIT_REFERENCE]",ControlName);//format with style of control

					ControlClient=ControlClient.Replace("[REPLACE_ID]",ControlName);//format with style of control
					ControlClient=ControlClient.Replace("[REPLACE_ROWID]",@"iEditRow");
					
					ValidationControl=ValidationControl.Replace("[REPLACE_ID]",ControlName);//format with style of control
					ValidationControl=ValidationControl.Replace("[REPLACE_ROWID]",@"iEditRow");
				}
				
				//FORMAT DATA ELEMENT
				if (gridMode)
				{
					//REPLACE_DATA_ELEMENT
					ControlClient=ControlClient.Replace("[REPLACE_DATA_ELEMENT]",@"DataBinder.Eval(Container, ""DataItem."+ParsedColumnName+@""")");
					// In grid mode the client template binds to the container's data item, while
					// the server code reads DV[iEditRow].
					ControlServer=ControlServer.Replace("[REPLACE_DATA_ELEMENT]",@"DV[iEditRow][""" + ParsedColumnName.Replace("[","").Replace("]","") + @"""]");
					//REPLACE_BASE_DATA_ELEMENT
					ControlClient=ControlClient.Replace("[REPLACE_BASE_DATA_ELEMENT]",@"DataBinder.Eval(Container, ""DataItem."+BaseColumnName+@""")");
					ControlServer=ControlServer.Replace("[REPLACE_BASE_DATA_ELEMENT]",@"DV[iEditRow][""" + BaseColumnName.Replace("[","").Replace("]","") + @"""]");

					//NOW DO THE ADD MYSQL CODE
					if (ColumnClass.ColumnName!=TableClass.IdentityColumn)
					{
						if (site.CurrentSite.ServerType=="SQL SERVER")
						{UpdateSQL=UpdateSQL.Replace("[REPLACE_NAMEVALUES]","["+ColumnClass.ColumnName+"]= ?, [REPLACE_NAMEVALUES]");}
						if (site.CurrentSite.ServerType=="MYSQL")
						{UpdateSQL=UpdateSQL.Replace("[REPLACE_NAMEVALUES]",ColumnClass.ColumnName+"= ?, [REPLACE_NAMEVALUES]");}
					}
					// Grid editing merges the grid prepare section; the form merges the edit
					// prepare section.
					ASCXPageCS=MergeUpdateCodeFields(ASCXPageCS,ControlServer,false);
					ASCXPageCS=MergeUpdateCodeFields(ASCXPageCS,ValidationServer,false);
				}
				else
				{//REPLACE_DATA_ELEMENT
					ControlClient=ControlClient.Replace("[REPLACE_DATA_ELEMENT]",@"DV[iEditRow][""" + ParsedColumnName.Replace("[","").Replace("]","") + @"""]");
					ControlServer=ControlServer.Replace("[REPLACE_DATA_ELEMENT]",@"DV[iEditRow][""" + ParsedColumnName.Replace("[","").Replace("]","") + @"""]");
					//REPLACE_BASE_DATA_ELEMENT
					ControlClient=ControlClient.Replace("[REPLACE_BASE_DATA_ELEMENT]",@"DV[iEditRow][""" + BaseColumnName.Replace("[","").Replace("]","") + @"""]");
					ControlServer=ControlServer.Replace("[REPLACE_BASE_DATA_ELEMENT]",@"DV[iEditRow][""" + BaseColumnName.Replace("[","").Replace("]","") + @"""]");

					//NOW DO THE ADD MYSQL CODE
					if (ColumnClass.ColumnName!=TableClass.IdentityColumn)
					{
						if (site.CurrentSite.ServerType=="SQL SERVER")
						{UpdateSQL=UpdateSQL.Replace("[REPLACE_NAMEVALUES]","["+ColumnClass.ColumnName+"]= ?, [REPLACE_NAMEVALUES]");}
						if (site.CurrentSite.ServerType=="MYSQL")
						{UpdateSQL=UpdateSQL.Replace("[REPLACE_NAMEVALUES]",ColumnClass.ColumnName+"= ?, [REPLACE_NAMEVALUES]");}
					}
					ASCXPageCS=MergeUpdateCodeFields(ASCXPageCS,ControlServer,true);
					ASCXPageCS=MergeUpdateCodeFields(ASCXPageCS,ValidationServer,true);
				}
				if(TableClass.IdentityColumn=="") //add to update sql where (else would be already added in insert!
				{
					// Without an identity column the update WHERE matches every non-restricted
					// column. MySQL text columns are kept here, unlike the delete WHERE built in
					// WriteASCXPage.
					if (!RestrictedTypes.Contains(ColumnClass.sBackupDataType.ToLower()) || ((site.CurrentSite.ServerType.ToUpper()=="MYSQL" && ColumnClass.sBackupDataType.ToLower()=="text")))
					{// special thing because MYSQL TEXT is actually any size and there is no compile issue with mysql like in MSSQL
						UpdateSQL=UpdateSQL+(site.CurrentSite.ServerType=="MYSQL" ? ColumnClass.ColumnName : "["+ColumnClass.ColumnName+"]")+"=? AND ";
					}
				}
				// Removes the attribute when the column has no max length, instead of leaving it
				// empty.
				ControlClient=ControlClient.Replace("MaxLength=\"\"","");//replace blank controls
			}else{//not editable at all, so return view
				// A column not editable on the edit page gets read-only markup and no validation.
				ControlClient=GetReadOnlyDisplayMethod(ColumnClass,ref ASCXPageCS,ParsedColumnName,"Update");
			}
			return ControlClient+ValidationControl;
		}
		
		/// <summary>
		/// Gets the HTML for the Edit page companion for a broulden control
		/// </summary>
		/// <param name="ColumnClass">Specified Column</param>
		/// <param name="ParsedColumnName">the column name parsed for that colmn</param>
		/// <returns>java and html code to output on a web page</returns>
		internal string GetInsertMethod(site.classColumns ColumnClass,ref string ASCXPageCS,site.classTable TableClass)
		{//INSERT METHOD ONLY NEEDS ONE MODE
			string ParsedColumnName="";
			//Get the column name
			if (TableClass.MasterQuery.sMasterQuery.ToUpper().IndexOf("REPLACE_"+ColumnClass.ColumnName.ToUpper()+" ")==-1 &&  TableClass.MasterQuery.sMasterQuery.ToUpper().IndexOf("REPLACE_"+ColumnClass.ColumnName.ToUpper()+",")==-1)
			{
				ParsedColumnName="["+ColumnClass.ColumnName+"]";
			}
			else
			{
				ParsedColumnName="REPLACE_"+ColumnClass.ColumnName;						
			}
			string strStyle="";
			string ControlName=MakeSafe(ColumnClass.ColumnName)+"_Insert";
			string ControlClient="";
			string ControlServer="";
			string ValidationControl="";
			string ValidationServer="";

			if (ColumnClass.IncludeOnInsertPage)
			{
				ControlClient=site.CurrentSite.getMethodClientCode(ColumnClass.EditAsFunction.FormatMethodIndex);
				ControlClient=MergeCustomSettings(ControlClient,(ArrayList)ColumnClass.EditAsFunction.aEditAsOptions[0]);
				ValidationControl=MergeCustomSettings(GetValidationClientCode(ColumnClass),(ArrayList)ColumnClass.ValidateAsFunction.aValidateAsOptions[0]);
			
				ControlServer=site.CurrentSite.getMethodServerCode(ColumnClass.EditAsFunction.FormatMethodIndex);
				ControlServer=MergeCustomSettings(ControlServer,(ArrayList)ColumnClass.EditAsFunction.aEditAsOptions[1]);
				ValidationServer=MergeCustomSettings(GetValidationServerCode(ColumnClass),(ArrayList)ColumnClass.ValidateAsFunction.aValidateAsOptions[1]);
				try 
				{strStyle=((site.classVars)((ArrayList)ColumnClass.EditAsFunction.aEditAsOptions[2])[0]).VAR_VALUE;} 
				catch (Exception) {}
				ControlClient=ControlClient.Replace("[REPLACE_STYLE]",strStyle);
				ControlClient=ControlClient.Replace("[REPLACE_MAXLENGTH]",ColumnClass.MaxLength);
				ControlClient=ControlClient.Replace("[REPLACE_DATEFORMAT]",site.CurrentSite.DateFormat);
				ControlClient=ControlClient.Replace("[REPLACE_NULLABLE]",ColumnClass.FieldIsNullable.ToString().ToLower());
				ControlClient=ControlClient.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);
				ControlClient=ControlClient.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
				
				//Parse Validation Client
				ValidationControl=ValidationControl.Replace("[REPLACE_MAXLENGTH]",ColumnClass.MaxLength);
				ValidationControl=ValidationControl.Replace("[REPLACE_DATEFORMAT]",site.CurrentSite.DateFormat);
				ValidationControl=ValidationControl.Replace("[REPLACE_NULLABLE]",ColumnClass.FieldIsNullable.ToString().ToLower());
				ValidationControl=ValidationControl.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);
				ValidationControl=ValidationControl.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
				ValidationControl=ValidationControl.Replace("[REPLACE_DISPLAYAS]",ColumnClass.DisplayColumnAs);//replace column name on client 
				
				ControlServer=ControlServer.Replace("[REPLACE_DATEFORMAT]",site.CurrentSite.DateFormat);
				ControlServer=ControlServer.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);//replace column name on client 
				ControlServer=ControlServer.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
				ControlServer=ControlServer.Replace("[REPLACE_SQL]",ColumnClass.CustomQuery.sSelect);//replace column SQL - for labels etc on server side
				ControlServer=ControlServer.Replace("[REPLACE_NULLABLE]",ColumnClass.FieldIsNullable.ToString().ToLower());
				ControlServer=ControlServer.Replace("[REPLACE_DATATYPE]",GetDBType(ColumnClass.sBackupDataType));
				ControlServer=ControlServer.Replace("[REPLACE_PRECISION]",ColumnClass.Precision.ToString());
				ControlServer=ControlServer.Replace("[REPLACE_SCALE]",ColumnClass.Scale.ToString());
				ControlServer=ControlServer.Replace("[REPLACE_MAXLENGTH]",ColumnClass.MaxLength);
				ControlServer=ControlServer.Replace("[REPLACE_DISPLAYAS]",ColumnClass.DisplayColumnAs);
				
				//Validation serv
				ValidationServer=ValidationServer.Replace("[REPLACE_DATEFORMAT]",site.CurrentSite.DateFormat);
				ValidationServer=ValidationServer.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);//replace column name on client 
				ValidationServer=ValidationServer.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
				ValidationServer=ValidationServer.Replace("[REPLACE_SQL]",ColumnClass.CustomQuery.sSelect);//replace column SQL - for labels etc on server side
				ValidationServer=ValidationServer.Replace("[REPLACE_NULLABLE]",ColumnClass.FieldIsNullable.ToString().ToLower());
				ValidationServer=ValidationServer.Replace("[REPLACE_DATATYPE]",GetDBType(ColumnClass.sBackupDataType));
				ValidationServer=ValidationServer.Replace("[REPLACE_PRECISION]",ColumnClass.Precision.ToString());
				ValidationServer=ValidationServer.Replace("[REPLACE_SCALE]",ColumnClass.Scale.ToString());
				ValidationServer=ValidationServer.Replace("[REPLACE_MAXLENGTH]",ColumnClass.MaxLength);
				ValidationServer=ValidationServer.Replace("[REPLACE_DISPLAYAS]",ColumnClass.DisplayColumnAs);
				ControlServer=ControlServer.Replace("[REPLACE_ID]",ControlName);
				ControlServer=ControlServer.Replace("[REPLACE_CONTROL_INSERT_REFERENCE]",ControlName);
				ValidationServer=ValidationServer.Replace("[REPLACE_ID]",ControlName);
				ValidationServer=ValidationServer.Replace("[REPLACE_CONTROL_INSERT_REFERENCE]",ControlName);
				//note only one datatype present for the insert parse client - as the data is giving no source
				ControlClient=ControlClient.Replace("[REPLACE_ID]",ControlName);
				ControlClient=ControlClient.Replace("[REPLACE_ROWID]",@"iEditRow");
				ValidationControl=ValidationControl.Replace("[REPLACE_ID]",ControlName);
				ValidationControl=ValidationControl.Replace("[REPLACE_ROWID]",@"iEditRow");
				// An insert has no source row, so data elements become an empty string literal.
				ControlClient=ControlClient.Replace("[REPLACE_DATA_ELEMENT]",@"""""");//blank quotes in insert mode
				ControlServer=ControlServer.Replace("[REPLACE_DATA_ELEMENT]",@"""""");//blank quotes in insert mode
				ControlClient=ControlClient.Replace("[REPLACE_BASE_DATA_ELEMENT]",@"""""");//blank quotes in insert mode
				ControlServer=ControlServer.Replace("[REPLACE_BASE_DATA_ELEMENT]",@"""""");//blank quotes in insert mode

				//NOW DO THE ADD MYSQL CODE
				if (ColumnClass.ColumnName!=TableClass.IdentityColumn)
				{
					// The identity column is left out of both lists. Each column adds one "?, "
					// and one name, so the lists keep the same length and order.
					InsertSQL=InsertSQL.Replace("[REPLACE_COLUMNVALUES]","?, [REPLACE_COLUMNVALUES]");
					if (site.CurrentSite.ServerType=="SQL SERVER")
					{InsertSQL=InsertSQL.Replace("[REPLACE_COLUMNNAMES]","["+ColumnClass.ColumnName+"], [REPLACE_COLUMNNAMES]");}
					if (site.CurrentSite.ServerType=="MYSQL")
					{InsertSQL=InsertSQL.Replace("[REPLACE_COLUMNNAMES]",ColumnClass.ColumnName+", [REPLACE_COLUMNNAMES]");}
				}
				ASCXPageCS=MergeInsertCodeFields(ASCXPageCS,ControlServer,true);
				ASCXPageCS=MergeInsertCodeFields(ASCXPageCS,ValidationServer,true);
				ControlClient=ControlClient.Replace("MaxLength=\"\"","");//replace blank controls
			}else{
				ControlClient=GetReadOnlyDisplayMethod(ColumnClass,ref ASCXPageCS,ParsedColumnName,"Insert");//base table is now optional column for new tables
			}
			return ControlClient+ValidationControl;
		}
		/// <summary>
		/// Gets the HTML for the Edit page companion for a broulden control
		/// </summary>
		/// <param name="ColumnClass">Specified Column</param>
		/// <param name="ParsedColumnName">the column name parsed for that colmn</param>
		/// <returns>java and html code to output on a web page</returns>
		internal string GetSearchMethod(site.classColumns ColumnClass,ref string ASCXPageCS,site.classTable TableClass)
		{
			string ParsedColumnName="";
			//Get the column name
			if (TableClass.MasterQuery.sMasterQuery.ToUpper().IndexOf("REPLACE_"+ColumnClass.ColumnName.ToUpper()+" ")==-1 &&  TableClass.MasterQuery.sMasterQuery.ToUpper().IndexOf("REPLACE_"+ColumnClass.ColumnName.ToUpper()+",")==-1)
			{
				ParsedColumnName="["+ColumnClass.ColumnName+"]";
			}
			else
			{
				ParsedColumnName="REPLACE_"+ColumnClass.ColumnName;						
			}
			#region formatting variables
			
			string ControlName=MakeSafe(ColumnClass.ColumnName)+"_Search";
			#endregion
			string ControlClient="";
			string ControlServer="";
			string strStyle="";

			if (ColumnClass.IncludeInSearch )
			{
				//specification of either search control
				ControlServer=site.CurrentSite.getMethodServerCode(ColumnClass.EditAsFunction.FormatMethodIndex);
				
				// The search markup is the SEARCH_CONTROL section of the edit method's server
				// code. When that section is absent this is empty and no search cell is added.
				ControlClient=GetSnippet(ControlServer,"SEARCH_CONTROL",false);
				
				ControlClient=MergeCustomSettings(ControlClient,(ArrayList)ColumnClass.EditAsFunction.aEditAsOptions[0]);
				ControlServer=MergeCustomSettings(ControlServer,(ArrayList)ColumnClass.EditAsFunction.aEditAsOptions[1]);
				try 
				{
					strStyle=((site.classVars)((ArrayList)ColumnClass.EditAsFunction.aEditAsOptions[2])[0]).VAR_VALUE;
				} 
				catch (Exception) {}
				ControlClient=ControlClient.Replace("[REPLACE_STYLE]",strStyle);
				ControlClient=ControlClient.Replace("[REPLACE_MAXLENGTH]",ColumnClass.MaxLength);
				ControlClient=ControlClient.Replace("[REPLACE_DATEFORMAT]",site.CurrentSite.DateFormat);
				ControlClient=ControlClient.Replace("[REPLACE_NULLABLE]",ColumnClass.FieldIsNullable.ToString().ToLower());
				ControlClient=ControlClient.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);

				ControlServer=ControlServer.Replace("[REPLACE_DATEFORMAT]",site.CurrentSite.DateFormat);
				ControlServer=ControlServer.Replace("[REPLACE_COLUMNNAME]",ColumnClass.ColumnName);//replace column name on client 
				ControlServer=ControlServer.Replace("[REPLACE_PARSEDCOLUMNNAME]",ParsedColumnName);
				ControlServer=ControlServer.Replace("[REPLACE_SQL]",ColumnClass.CustomQuery.sSelect);//replace column SQL - for labels etc on server side
				ControlServer=ControlServer.Replace("[REPLACE_NULLABLE]",ColumnClass.FieldIsNullable.ToString().ToLower());
				ControlServer=ControlServer.Replace("[REPLACE_MAXLENGTH]",ColumnClass.MaxLength);
				ControlServer=ControlServer.Replace("[REPLACE_DATATYPE]",GetDBType(ColumnClass.sBackupDataType));
				ControlServer=ControlServer.Replace("[REPLACE_DISPLAYAS]",ColumnClass.DisplayColumnAs);
				
				ControlServer=ControlServer.Replace("[REPLACE_ID]",ControlName);
				ControlServer=ControlServer.Replace("[REPLACE_CONTROL_SEARCH_REFERENCE]",ControlName);
				ControlClient=ControlClient.Replace("[REPLACE_ID]",ControlName);//format with style of control
				ControlClient=ControlClient.Replace("[REPLACE_ROWID]",@"iEditRow");
				
				ControlClient=ControlClient.Replace("[REPLACE_DATA_ELEMENT]",@"""""");//blank quotes in insert mode
				ControlServer=ControlServer.Replace("[REPLACE_DATA_ELEMENT]",@"""""");//blank quotes in insert mode
				ControlClient=ControlClient.Replace("[REPLACE_BASE_DATA_ELEMENT]",@"""""");//blank quotes in insert mode
				ControlServer=ControlServer.Replace("[REPLACE_BASE_DATA_ELEMENT]",@"""""");//blank quotes in insert mode

				ASCXPageCS=MergeSearchCodeFields(ASCXPageCS,ControlServer,true);

				ControlClient=ControlClient.Replace("MaxLength=\"\"","");//replace blank controls
			}
			return ControlClient;
		}

		internal string GetDBType(string type){
			// Maps a type name, in any case, to an OdbcType member name that is written into
			// generated code, so every result must be a valid member. Several types share a
			// result: FLOAT, MONEY and DOUBLE all give Decimal. Unknown or empty names give
			// NVarChar.
			string returnVal="";
			string strType=type.ToUpper();
			#region MS SQL Stuffs
			if(strType=="BIGINT"){
				returnVal= "BigInt";
			}
			if(strType=="IMAGE"){
				returnVal= "Image";
			}
			if(strType=="BINARY"){
				returnVal= "Binary";
			}
			if(strType=="VARBINARY"){
				returnVal= "VarBinary";
			}
			if(strType=="BIT"){
				returnVal= "Bit";
			}
			if(strType=="DATETIME" || strType=="DATE"){
				returnVal= "DateTime";
			}
			if(strType=="TIME"){
				returnVal= "Time";
			}
			if(strType=="SMALLDATETIME"){
				returnVal= "SmallDateTime";
			}
			if(strType=="NUMERIC"){
				returnVal= "Numeric";
			}
			if(strType=="DECIMAL" || strType=="DOUBLE"){
				returnVal= "Decimal";
			}
			if(strType=="FLOAT"){
				returnVal= "Decimal";
			}
			if(strType=="MONEY"){
				returnVal= "Decimal";
			}
			if(strType=="SMALLMONEY"){
				returnVal= "Decimal";
			}
			if(strType=="INT" || strType=="MEDIUMINT"){
				returnVal= "Int";
			}
			if(strType=="CHAR" || strType=="TINYTEXT"){
				returnVal= "Char";
			}
			if(strType=="NCHAR"){
				returnVal= "NChar";
			}
			if(strType=="NTEXT"){//difference with ntext and text dues to issues with SQL server - you cannot insert low case into ntext.
				returnVal= "NText";
			}
			if(strType=="NVARCHAR"){
				returnVal= "NVarChar";
			}
			if(strType=="TEXT" || strType=="MEDIUMTEXT" || strType=="LONGTEXT"){//mysql shouldnt need this... but it will as ODBC will function better... put here so its mpre efficientish
				returnVal= "NVarChar";
			}
			if(strType=="BLOB" || strType=="MEDIUMBLOB" || strType=="LONGBLOB"){//mysql shouldnt need this... but it will as ODBC will function better... put here so its mpre efficientish
				returnVal= "Image";
			}
			if(strType=="VARCHAR"){
				returnVal= "VarChar";
			}
			if(strType=="REAL"){
				returnVal= "Real";
			}
			if(strType=="SMALLINT"){
				returnVal= "SmallInt";
			}
			if(strType=="TIMESTAMP"){
				returnVal= "Timestamp";
			}
			if(strType=="TINYINT"){
				returnVal= "TinyInt";
			}
			if(strType=="UNIQUEIDENTIFIER"){
				returnVal= "UniqueIdentifier";
			}
			#endregion
			if (returnVal=="")
			{
				return "NVarChar";
			}
			else
			{
				return returnVal;
			}			
		}
	}		
}
