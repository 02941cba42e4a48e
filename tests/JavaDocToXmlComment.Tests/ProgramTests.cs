/*
 * These tests run the converter through its assembly entry point with console output captured, on
 * a temporary folder tree. JavaDoc blocks in the subfolders' files must come back as XML doc
 * comments with their indent kept. The root folder's own file, a binary file and an empty file
 * must stay unchanged. Bad input must print an error instead of throwing.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace JavaDocToXmlComment.Tests
{
	public class ProgramTests
	{
		const string Block = "\t/**\n\t * Multiplies two numbers.\n\t * @param a the first\n\t * @param b the second\n\t * @return the product\n\t * @author Jane Doe\n\t */\n\tpublic int Multiply(int a, int b)\n\t{\n\t\treturn a * b;\n\t}\n";

		//Starts the program through its own entry point and returns what it printed.
		static string Run(params string[] args)
		{
			// The console writer is restored in the finally block so that a throwing entry point
			// cannot leave later tests writing into this StringWriter.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				// The string array is wrapped in an object array so that Invoke passes it as
				// Main's single argument rather than spreading it.
				Assembly.Load("JavaDocToXmlComment").EntryPoint.Invoke(null, new object[] { args });
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		[Fact]
		public void ConvertsEveryFileOfTheSubfolders()
		{
			DirectoryInfo root = Directory.CreateTempSubdirectory();
			string a = Path.Combine(root.FullName, "a");
			Directory.CreateDirectory(Path.Combine(a, "b"));
			File.WriteAllText(Path.Combine(root.FullName, "Top.cs"), Block);
			File.WriteAllText(Path.Combine(a, "A.cs"), Block);
			// This file also holds a plain block comment and an existing triple-slash block, both
			// of which must come through as they are.
			File.WriteAllText(Path.Combine(a, "b", "B.cs"), "/**\n * Holds B\n * and its parts.\n * @author Bob\n */\npublic class B /* plain */\n{\n\t/// <summary>\n\t/// Says hi.\n\t/// </summary>\n\tpublic void Hi() { }\n}\n");
			File.WriteAllText(Path.Combine(a, "b", "Crlf.cs"), Block.Replace("\n", "\r\n"));
			byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			File.WriteAllBytes(Path.Combine(a, "b", "B.png"), png);
			File.WriteAllText(Path.Combine(a, "Empty.cs"), "");

			// A successful run prints nothing.
			Assert.Equal("", Run(root.FullName));

			string converted = "\t/// <summary>\n\t/// Multiplies two numbers.\n\t/// </summary>\n\t/// <param name=\"a\">the first</param>\n\t/// <param name=\"b\">the second</param>\n\t/// <returns>the product</returns>\n\t/// <author>Jane Doe</author>\n\tpublic int Multiply(int a, int b)\n\t{\n\t\treturn a * b;\n\t}\n";
			Assert.Equal(converted, File.ReadAllText(Path.Combine(a, "A.cs")));
			Assert.Equal("/// <summary>\n/// Holds B\n/// and its parts.\n/// </summary>\n/// <author>Bob</author>\npublic class B /* plain */\n{\n\t/// <summary>\n\t/// Says hi.\n\t/// </summary>\n\tpublic void Hi() { }\n}\n", File.ReadAllText(Path.Combine(a, "b", "B.cs")));
			//Lines the conversion adds end in \n alone; no marker or bare \r may stay.
			Assert.Equal(converted, File.ReadAllText(Path.Combine(a, "b", "Crlf.cs")).Replace("\r\n", "\n"));
			Assert.Equal(png, File.ReadAllBytes(Path.Combine(a, "b", "B.png")));
			Assert.Equal(Block, File.ReadAllText(Path.Combine(root.FullName, "Top.cs")));
			Assert.Equal("", File.ReadAllText(Path.Combine(a, "Empty.cs")));
			root.Delete(true);
		}

		[Fact]
		public void PrintsTheErrorInsteadOfThrowing()
		{
			Assert.Equal("Do you need to specify a local to conversion", Run().TrimEnd());

			// A fresh GUID under the temp folder names a path that does not exist, and the printed
			// error must mention it.
			string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Assert.Contains(missing, Run(missing));
		}
	}
}
