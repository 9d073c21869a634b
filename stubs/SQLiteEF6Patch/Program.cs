// stubs/：构建期工具，不是 System.Data.SQLite 的替代品。
// 它写出 System.Data.SQLite.EF6 1.0.115.5 的一份改写副本，使它能与 System.Data.SQLite 2.0.4（纯托管，调用系统 libsqlite3）一起工作：
// 1. 调用 SQLiteConnection.ParseConnectionString(string, bool, bool) 处改为调用 2.0.4 的四参数重载（多压入 strict = false）；
// 2. 插入、更新 SQL 中的 last_rows_affected()（只有 interop 版本才有的函数）换成 SQLite 自带的 changes()；
// 3. 对 System.Data.SQLite 的引用指向 2.0.4.0。
// 用法：SQLiteEF6Patch <原 EF6 dll> <System.Data.SQLite 2.0.4 dll> <输出 dll>
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace SQLiteEF6Patch
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var sqlite = AssemblyDefinition.ReadAssembly(args[1]).Name;
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(System.IO.Path.GetDirectoryName(args[1]));
            var assembly = AssemblyDefinition.ReadAssembly(args[0], new ReaderParameters { AssemblyResolver = resolver });
            var module = assembly.MainModule;

            var reference = module.AssemblyReferences.Single(x => x.Name == sqlite.Name);
            reference.Version = sqlite.Version;
            reference.PublicKeyToken = sqlite.PublicKeyToken;

            foreach (var method in AllTypes(module.Types).SelectMany(x => x.Methods).Where(x => x.HasBody))
            {
                var il = method.Body.GetILProcessor();
                foreach (var instruction in method.Body.Instructions.ToList())
                {
                    var called = instruction.Operand as MethodReference;
                    if (called != null && called.Name == "ParseConnectionString" && called.DeclaringType.Name == "SQLiteConnection")
                    {
                        if (called.Parameters.Count == 3)
                            called.Parameters.Add(new ParameterDefinition(module.TypeSystem.Boolean));
                        il.InsertBefore(instruction, il.Create(OpCodes.Ldc_I4_0));
                        Console.WriteLine("ParseConnectionString: " + method.FullName);
                    }

                    var text = instruction.Operand as string;
                    if (text != null && text.Contains("last_rows_affected()"))
                    {
                        instruction.Operand = text.Replace("last_rows_affected()", "changes()");
                        Console.WriteLine("last_rows_affected(): " + method.FullName);
                    }
                }
            }

            module.Attributes &= ~ModuleAttributes.StrongNameSigned;
            assembly.Write(args[2]);
        }

        private static IEnumerable<TypeDefinition> AllTypes(IEnumerable<TypeDefinition> types)
        {
            return types.SelectMany(x => new[] { x }.Concat(AllTypes(x.NestedTypes)));
        }
    }
}
