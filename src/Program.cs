using System;
using System.IO;
using System.Text.RegularExpressions;

namespace JavaDocToXmlComment
{
    class Program
    {
        static Regex _javaDocPatternBeginningTag = new Regex(@"(\t{0,})\/\*\*\r?\n", RegexOptions.Compiled);
        /// <summary>
        /// The leading tabs are captured so that the /// written in their place keeps the same
        /// indentation.
        /// </summary>
        static Regex _javaDocPatternMiddleTag = new Regex(@"^(\t{0,}) \* ", RegexOptions.Multiline | RegexOptions.Compiled);
        static Regex _javaDocPatternEndingTag = new Regex(@"^(\t{0,}) \*/.*\n", RegexOptions.Multiline | RegexOptions.Compiled);
        /// <summary>
        /// The class [\w|\s] accepts word characters, whitespace and a literal '|' up to the end of
        /// the line, so a description with other punctuation fails to match and the tag is left as
        /// it is.
        /// Line breaks are taken out of it ([\w|\s-[\r\n]]), so a '\r' before the end of the line
        /// stays outside the element.
        /// </summary>
        static Regex _javaDocPatternParam = new Regex(@"@param\s(\w{0,})\s?(([\w|\s-[\r\n]]{0,}))(?=\r?$)", RegexOptions.Multiline | RegexOptions.Compiled);
        static Regex _javaDocPatternReturn = new Regex(@"@return\s?(([\w|\s-[\r\n]]{0,}))(?=\r?$)", RegexOptions.Multiline | RegexOptions.Compiled);
        static Regex _javaDocPatternAuthor = new Regex(@"@author\s?(([\w|\s-[\r\n]]{0,}))(?=\r?$)", RegexOptions.Multiline | RegexOptions.Compiled);

        static Regex _xmlCommentsParamLine = new Regex(@"^.*<param name=""\w{0,}"">.*<\/param>.*$", RegexOptions.Multiline | RegexOptions.Compiled);
        static Regex _xmlCommentsReturnsLine = new Regex(@"^.*<returns>.*<\/returns>.*$", RegexOptions.Multiline | RegexOptions.Compiled);
        static Regex _xmlCommentsEndingTag = new Regex(@"^.*<\/summary>.*$", RegexOptions.Multiline | RegexOptions.Compiled);

		//Catch all the fully replaced xml comment.
		static Regex _xmlCommentsEntireTag = new Regex(@"(\t{0,}\/\/\/\s(.*(\n\t{0,}\/\/\/\s.*){0,}))", RegexOptions.Compiled);

		//Just grab markup
		static Regex _xmlCommentsMarkup = new Regex(@"\t{0,}\/\/\/\s", RegexOptions.Compiled);
		static Regex _xmlCommentsJustElement = new Regex(@"\t{0,}\/\/\/\s(<.*>)", RegexOptions.Compiled);

		static void Main(string[] args)
		{
			// Any failure, including one in the middle of a file walk, only prints its message, so
			// files written before it stay converted.
			try
			{
				if (args == null)
					throw new ArgumentNullException("args");
				if (args.Length == 0)
					throw new ArgumentException("Do you need to specify a local to conversion");

				DoConversion(new DirectoryInfo(args[0]));
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}

		static void DoConversion(DirectoryInfo directory)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");

			foreach (DirectoryInfo item in directory.GetDirectories())
			{
				if (item == null)
					throw new ArgumentNullException("item");

				// Only files inside subfolders are rewritten; files directly in the given folder
				// are not. Each subfolder is handled before recursing into it.
				foreach (FileInfo file in item.GetFiles())
				{
					var newFileContents = GetReplacedString(file);
					// Only a file that the conversion changed is written back, so a binary or other
					// file with no JavaDoc, and an empty file, keep their bytes.
					if (newFileContents == File.ReadAllText(file.FullName))
						continue;
					using (StreamWriter writer = new StreamWriter(file.FullName, false))
					{
						writer.Write(newFileContents);
					}
				}

				//Recurse
				DoConversion(item);
			}
		}

		static string GetReplacedString(FileInfo file)
		{
			string contents = null;

			//Get file contents
			using (StreamReader stream = file.OpenText())
			{
				contents = stream.ReadToEnd();
			}

			if (String.IsNullOrEmpty(contents))
				return "";

			//Replace /** at the beginning...
			if (_javaDocPatternBeginningTag.IsMatch(contents))
			{
				contents = _javaDocPatternBeginningTag.Replace(contents, (match) =>
				{
					return "";
				});
			}

			//Replace ' * ' at the beginning...
			if (_javaDocPatternMiddleTag.IsMatch(contents))
			{
				contents = _javaDocPatternMiddleTag.Replace(contents, (match) =>
				{
					//First group is the tabs... second group ( \* ) is what we need to replace...
					return match.Groups[1].Value + "/// ";
				});
			}

			//Replace ' */' at the ending...
			if (_javaDocPatternEndingTag.IsMatch(contents))
			{
				contents = _javaDocPatternEndingTag.Replace(contents, (match) =>
				{
					return "";
				});
			}


			//Replace param...
			if (_javaDocPatternParam.IsMatch(contents))
			{
				contents = _javaDocPatternParam.Replace(contents, (match) =>
				{
					return "<param name=\"" + match.Groups[1].Value + "\">" + match.Groups[2].Value + "</param>";
				});
			}

			//Replace return...
			if (_javaDocPatternReturn.IsMatch(contents))
			{
				contents = _javaDocPatternReturn.Replace(contents, (match) =>
				{
					return "<returns>" + match.Groups[1].Value + "</returns>";
				});
			}

			//Replace author...
			if (_javaDocPatternAuthor.IsMatch(contents))
			{
				contents = _javaDocPatternAuthor.Replace(contents, (match) =>
				{
					return "<author>" + match.Groups[1].Value + "</author>";
				});
			}
		
			//Finish off by wrapping all of this in a <summary> tag usually...
			if (_xmlCommentsEntireTag.IsMatch(contents))
			{
				// This must run after the tag steps so that their output lines already start with
				// "<" and are not wrapped in summary tags.
				contents = _xmlCommentsEntireTag.Replace(contents, (match) =>
				{
					//Ignore a few things like <reference path ... comments
					string matchValue = match.Groups[2].Value;
					// Group 2 is the run of /// lines after its first markup, so a run that starts
					// with an element, such as an existing <summary> or the earlier tag steps' lines,
					// is returned unchanged.
					if (matchValue.StartsWith("<"))
						return match.Value;

					//This will give us max whitespace characters
					string whitespace = _xmlCommentsMarkup.Match(match.Value).Value;

					//To safeguard against element tags being completely wrapped
					if(!_xmlCommentsJustElement.IsMatch(match.Value))
						return whitespace + "<summary>\n" + whitespace + matchValue + "\n" + whitespace + "</summary>";

					//Get the index of the end of the beginning of the element...
					int indexOfElementStart = _xmlCommentsJustElement.Match(matchValue).Index;

					//Split the string into the summary text and the elements...
					string summaryText = matchValue.Substring(0, indexOfElementStart);
					string elementContents = matchValue.Substring(indexOfElementStart, matchValue.Length - indexOfElementStart);

					//This will take place
					return whitespace + "<summary>\n" + whitespace + summaryText + whitespace + "</summary>\n" + elementContents;

				});
			}
			
			return contents;
		}
	}
}
