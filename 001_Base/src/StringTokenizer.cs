using System;
using System.Linq;
using System.Text;

namespace Base
{
	/// <summary>
	/// Splits a string into tokens separated by whitespace, separator or control chars. With
	/// quotation marks respected, a token starting with " runs to the next " and may contain
	/// spaces.
	/// </summary>
	public class StringTokenizer
	{
		private string chars = String.Empty;

		private int position = 0;

		private StringBuilder token = new StringBuilder();

		private bool respectQuotationMarks = true;

		#region Lifecycle

		/// <summary>
		/// Creates an instance of StringTokenizer class.
		/// </summary>
		public StringTokenizer()
		{

		}

		/// <summary>
		/// Creates an instance of StringTokenizer class.
		/// </summary>
		/// <param name="respectQuotationMarks">States whether the quotation marks have to be respected.</param>
		public StringTokenizer(bool respectQuotationMarks)
		{
			this.respectQuotationMarks = respectQuotationMarks;
		}

		#endregion

		#region Properties

		public string Chars { get { return this.chars; } 
			set 
			{
				if(value == null)
					throw new System.ArgumentNullException("Chars");

				// Assigning a new string restarts reading at its start and clears the previous
				// token.
				this.chars = value;

				this.position = 0;

				this.token.Length = 0;
			} 
		}

		public bool EndOfString { get { return this.position >= this.chars.Length; } }
		
		public string Token { get { return this.token.ToString(); } }

		/// <summary>
		/// Parsing uses the invariant culture and throws for an empty or non-numeric token.
		/// </summary>
		public double TokenAsDouble { get { return Double.Parse(this.token.ToString(), System.Globalization.CultureInfo.InvariantCulture); } }

		public int TokenAsInt { get { return Int32.Parse(this.token.ToString()); } }

		public long TokenAsLong { get { return Int64.Parse(this.token.ToString()); } }

		#endregion

		#region Interface

		private static bool CanSkip(char c)
		{
			return Char.IsWhiteSpace(c) || Char.IsSeparator(c) || Char.IsControl(c);
		}

		/// <summary>
		/// Skippable chars are also skipped after the token. This makes EndOfString true right
		/// after the last token, which TextFileTokenizer relies on.
		/// </summary>
		public bool ReadNextToken()
		{
			if(this.position < this.chars.Length)
			{
				this.token.Length = 0;

				// skip all whitespace and control chars.
				while(this.position < this.chars.Length && CanSkip(this.chars[this.position])) this.position++;

				// try to read quoted token
				if(!ReadNextTokenInQuotes())
				{
					// now fill the token
					while(this.position < this.chars.Length && !CanSkip(this.chars[this.position]))
					{
						// add char into the token
						this.token.Append(this.chars[this.position]);

						// proceed with next char
						this.position++;
					}
				}

				// skip all whitespace and control chars.
				while(this.position < this.chars.Length && CanSkip(this.chars[this.position])) this.position++;

				// Returns false when only skippable chars remained. An empty quoted token "" also
				// returns false, although its quotes are consumed.
				return this.token.Length != 0;
			}
			else
				return false;
		}

		/// <summary>
		/// Checks whether there is another token in quotes and tries to read it.
		/// </summary>
		/// <returns>True if there was a token in quotes and it was read successfully.</returns>
		private bool ReadNextTokenInQuotes()
		{
			bool result = false;

			if(this.respectQuotationMarks)
			{
				// check first char (which should be a ")
				if(this.position < this.chars.Length && chars[this.position] == '\"')
				{
					// An unterminated quote takes the rest of the string as the token. A quote
					// that does not start a token is an ordinary char.
					while(this.position < this.chars.Length)
					{
						// proceed with next char
						this.position++;

						if(this.position >= this.chars.Length)
							break;

						// check if this quote mark signals the end of the token
						if(chars[this.position] == '\"')
						{
							this.position++;
							break;
						}

						// add char into the token
						token.Append(chars[this.position]);
					}

					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Reads the complete string
		/// </summary>
		/// <returns>True if the string was read completely, false if the string was read completely before.</returns>
		public bool ReadToEnd()
		{
			// Skips the remainder without producing a token; Token keeps its last value.
			if(!this.EndOfString)
			{
				this.position = this.chars.Length;

				return true;
			}
			else
				return false;
		}



		#endregion

	}
}
