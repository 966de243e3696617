/*
 * Loads TrueType typefaces from the app's "fonts/" asset folder on first request and keeps them in
 * one process-wide instance keyed by file name. Each named property passes a fixed file name to
 * getFont, which loads the font once and then returns the stored object. A font that fails to load
 * is stored as null, so later requests return null without trying again.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using System.Collections.Generic;


namespace BrateFen.Droid
{
	public sealed class FontCache
	{
		
		const string FONT_FOLDER = "fonts/";
		const string HELVETICA_BOLD = "HelveticaNeueLTPro-Bd.ttf";
		const string HELVETICA_MD = "HelveticaNeueLTPro-Md.ttf";
		const string HELVETICA_LT = "HelveticaNeueLTPro-Lt.ttf";
		const string HELVETICA_TH = "HelveticaNeueLTPro-Th.ttf";

		const string HELVETICA_BDCN = "HelveticaNeueLTStd-BdCn.ttf";
		const string HELVETICA_ULT = "HelveticaNeueLTStd-UltLt.ttf";
		const string HELVETICA_MDCN = "HelveticaNeueLTStd-MdCn.ttf";




		/// <summary>
		/// Maps an asset file name, relative to FONT_FOLDER, to its loaded Typeface. A value may be
		/// null after a failed load.
		/// </summary>
		Dictionary<string, Typeface> fontList;

		private FontCache()
		{
			fontList = new Dictionary<string, Typeface>();
		}

		/// <summary>
		/// The private constructor plus this static readonly field make this the only instance,
		/// created when the type is first used.
		/// </summary>
		static readonly FontCache instance = new FontCache();

		public static FontCache Instance
		{
			get
			{
				return instance;
			}
		}

		public Typeface getFont(string name)
		{
			// The first call with "HelveticaNeueLTPro-Bd.ttf" loads
			// "fonts/HelveticaNeueLTPro-Bd.ttf". Any later call finds the key and skips loading.
			if (!fontList.ContainsKey(name))
			{
				try
				{
					Typeface t = Typeface.CreateFromAsset(Application.Context.Assets, FONT_FOLDER + name);
					fontList.Add(name,t);
				}
				catch (Exception)
				{
					// The indexer is used so a null entry is stored whichever statement threw. The
					// return below then yields null for this name on this and every later call.
					fontList[name] = null;
				}
			}
			return fontList[name];
		}
	
		public Typeface HelveticaBold
		{
			get
			{
				return getFont(HELVETICA_BOLD);
			}
		}

		public Typeface HelveticaMd
		{
			get
			{
				return getFont(HELVETICA_MD);
			}
		}

		public Typeface HelveticaThin
		{
			get
			{
				return getFont(HELVETICA_TH);
			}
		}

		public Typeface HelveticaLight
		{
			get
			{
				return getFont(HELVETICA_LT);
			}
		}

		public Typeface HelveticaUltraLight
		{
			get
			{
				return getFont(HELVETICA_ULT);
			}
		}

		public Typeface HelveticaMdCn
		{
			get
			{
				return getFont(HELVETICA_MDCN);
			}
		}

		public Typeface HelveticaBoldCn
		{
			get
			{
				return getFont(HELVETICA_BDCN);
			}
		}






	}
}
