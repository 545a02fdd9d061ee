using System;
using System.Collections;
using System.Reflection;
using System.Threading;

namespace C1.Util
{
	/// <summary>
	/// Contains static method <see cref="FindTypeByName.Find"/>
	/// that finds type by its name in the loaded assemblies and in the assemblies referenced by the executing assembly.
	/// </summary>
	public class FindTypeByName
	{
		/// <summary>
		/// Finds type by its name in the loaded assemblies and in the assemblies referenced by the executing assembly.
		/// </summary>
		/// <param name="typeName">Name of the type to find</param>
		/// <returns>A <see cref="System.Type"/> instance representing the type</returns>
		public static Type Find(string typeName)
		{
			// Type.GetType finds names qualified with an assembly, as well as types in the calling
			// assembly or the core library; false makes a miss return null instead of throwing.
			Type t = Type.GetType(typeName, false);
			if(t != null) return t;
			// Next, every assembly already loaded in the current domain is searched.
			Assembly[] asms = Thread.GetDomain().GetAssemblies();
			foreach(Assembly asm in asms)
			{
				t = asm.GetType(typeName, false);
				if(t != null) return t;
			}
			Assembly asmExec = Assembly.GetExecutingAssembly();
			if(asmExec == null) return null;
			// Last, referenced assemblies that are not yet loaded are loaded and searched.
			return FindInAssembly(typeName, asmExec);
		}

		/// <summary>
		/// Loads each referenced assembly of asm that is not loaded yet, and checks it for the
		/// type. Then it recurses into the newly loaded ones, breadth first by level. Already
		/// loaded assemblies are skipped, which keeps the recursion finite.
		/// </summary>
		private static Type FindInAssembly(string type, Assembly asm)
		{
			// Load the referenced assemblies which are not loaded yet
			AssemblyName[] an = asm.GetReferencedAssemblies();
			Assembly[] asms = Thread.GetDomain().GetAssemblies();
			ArrayList al = new ArrayList();
			string curAsmName;
			Assembly loadedAsm = null;
			bool bLoaded;
			Type t = null;

			for(int i = 0; i < an.Length; i++)
			{
				curAsmName = an[i].FullName;
				bLoaded = false;
				for(int j = 0; j < asms.Length; j++)
				{
					// Full names are compared exactly, so a different version of a loaded assembly
					// is still loaded.
					if(curAsmName == asms[j].FullName)
					{
						bLoaded = true;
						break;
					}
				}
				if(bLoaded) continue;

				// Assembly.Load throws if a reference cannot be resolved, and that ends the whole
				// search.
				loadedAsm = Assembly.Load(an[i]);
				al.Add(loadedAsm);
				t = loadedAsm.GetType(type, false);
				if(t != null) return t;
			}

			// Search in the assemblies referenced by the newly loaded ones
			for(int i = 0; i < al.Count; i++)
			{
				t = FindInAssembly(type, (Assembly)al[i]);
				if(t != null) return t;
			}
			return null;
		}
	}
}
