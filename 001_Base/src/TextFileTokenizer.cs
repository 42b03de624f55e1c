using System;
using System.IO;

namespace Base
{
	/// <summary>
	/// Reads tokens across the lines of a StreamReader and moves to the next line when the current
	/// one is used up. The reader is not disposed here.
	/// </summary>
	public class TextFileTokenizer
	{
		private StreamReader inStream = null;

		private StringTokenizer tokenizer = null;

		#region Lifecycle

		/// <summary>
		/// Creates an instance of TextFileTokenizer class.
		/// </summary>
		/// <param name="inStream">The stream to parse.</param>
		/// <exception cref="System.ArgumentNullException">The in-stream must not be null.</exception>
		public TextFileTokenizer(StreamReader inStream)
		{
			if(inStream == null) 
				throw new ArgumentNullException("inStream");

			this.inStream = inStream;

			// Quotation marks are respected by default.
			this.tokenizer = new StringTokenizer();
		}

		/// <summary>
		/// Creates an instance of TextFileTokenizer class.
		/// </summary>
		/// <param name="inStream">The stream to parse.</param>
		/// <param name="respectQuotationMarks">States whether the quotation marks have to be respected.</param>
		/// <exception cref="System.ArgumentNullException">The in-stream must not be null.</exception>
		public TextFileTokenizer(StreamReader inStream, bool respectQuotationMarks)
		{
			if(inStream == null) 
				throw new ArgumentNullException("inStream");

			this.inStream = inStream;

			this.tokenizer = new StringTokenizer(respectQuotationMarks);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Empty until the first line is read, so the first ReadNextToken starts by loading line
		/// one.
		/// </summary>
		public string Line { get { return this.tokenizer.Chars; } }

		public string Token { get { return this.tokenizer.Token; } }

		public double TokenAsDouble { get { return this.tokenizer.TokenAsDouble; } }

		public int TokenAsInt { get { return this.tokenizer.TokenAsInt; } }

		public long TokenAsLong { get { return this.tokenizer.TokenAsLong; } }

		#endregion

		#region Interface

		/// <summary>
		/// Reads the next token.
		/// </summary>
		/// <returns>A boolean value indicating whether a next valid token exists and was read.</returns>
		public bool ReadNextToken()
		{
			// need to read next line?
			if(this.tokenizer.EndOfString)
			{
				// try to read next line
				if(this.ReadNextLine())
					// read first token of next line
					return this.tokenizer.ReadNextToken();

				// no more chars to read.
				return false;
			}

			// read token within the current line
			return this.tokenizer.ReadNextToken();
		}

		/// <summary>
		/// Reads the next line of the stream to parse.
		/// </summary>
		/// <returns>True if the next line exists and was read successfully.</returns>
		public bool ReadNextLine()
		{
			// A line holding no token makes ReadNextToken return false even when later lines
			// exist.
			if(this.inStream.EndOfStream)
				return false;

			// Replacing Chars resets the position and clears the token.
			this.tokenizer.Chars = this.inStream.ReadLine();

			return true;
		}

		public bool ReadNextLineToken()
		{
			// Stays within the current line and returns false at its end instead of loading the
			// next one.
			return this.tokenizer.ReadNextToken();
		}

		#endregion

	}
}
