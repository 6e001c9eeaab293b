/*
 * Builds lists of asset bundle names to download, chosen by the static selection state
 * AppConst.cate_id, AppConst.sec_id and, for one practice case, AppConst.item_id. GetBundleList
 * and GetBundleList1 each map a category and section to that section's bundles, and
 * GetPracticeBundleList maps a practice section plus a caller-supplied index to a smaller set. The
 * three methods share no state of their own: each reads the AppConst values at call time, fills a
 * new list and returns it, so AppConst must be set before any call. A combination that no branch
 * matches yields an empty list, never null, so callers can iterate the result without a null
 * check.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static and reads only AppConst, so callers use these methods through the class
/// name without creating an instance or attaching the component to a scene object.
/// </summary>
public class GetYYDownloadBundleList : MonoBehaviour 
{
	/// <summary>
	/// Returns the bundle set for the section currently chosen in AppConst. Category 1 handles
	/// sec_id 1 to 14 and the cate_py category handles sec_id 1 to 10; any other sec_id, or any
	/// other category, falls through every branch and returns the empty list.
	/// </summary>
	public static List<string> GetBundleList()
	{
		// A new list is built on every call, so a caller that adds, removes or reorders entries
		// does not change what the next call returns.
		List<string> strList = new List<string>();
		// The literal 1 is tested before AppConst.cate_py, so the cate_py branch is reached only
		// when cate_id is not 1.
		if(AppConst.cate_id == 1)
		{
			// Sections 1 to 6 split the letter bundles a to z into consecutive groups of 4, 4, 4,
			// 4, 5 and 5 letters. Together the groups cover all 26 letters, each exactly once, and
			// each group is followed by that section's scene bundle and the shared "cards" bundle.
			if(AppConst.sec_id == 1)
			{
				strList.Add("a");
				strList.Add("b");
				strList.Add("c");
				strList.Add("d");
				// The scene bundle's digit equals the section number, so sec_id 3 gets "yyscene3".
				strList.Add("yyscene1");
				// "cards" ends every group in sections 1 to 6, so a caller that gathers several of
				// these lists gets the same name more than once.
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 2)
			{
				strList.Add("e");
				strList.Add("f");
				strList.Add("g");
				strList.Add("h");
				strList.Add("yyscene2");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 3)
			{
				strList.Add("i");
				strList.Add("j");
				strList.Add("k");
				strList.Add("l");
				strList.Add("yyscene3");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 4)
			{
				strList.Add("m");
				strList.Add("n");
				strList.Add("o");
				strList.Add("p");
				strList.Add("yyscene4");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 5)
			{
				// Sections 5 and 6 carry five letters instead of four, so these lists have seven
				// entries rather than six.
				strList.Add("q");
				strList.Add("r");
				strList.Add("s");
				strList.Add("t");
				strList.Add("u");
				strList.Add("yyscene5");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 6)
			{
				strList.Add("v");
				strList.Add("w");
				strList.Add("x");
				strList.Add("y");
				strList.Add("z");
				strList.Add("yyscene6");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 7)
			{
				// Sections 7 to 14 use a different layout: a topic bundle comes first, then one or
				// two scene bundles, and "cardscene" is always last. Most of these sections also
				// include "swreadcardscene".
				strList.Add("swnumber");
				strList.Add("swreadcardscene");
				strList.Add("monsterscene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 8)
			{
				strList.Add("swanimal");
				strList.Add("swreadcardscene");
				strList.Add("swrun");
				strList.Add("runnerscene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 9)
			{
				strList.Add("swcolor");
				strList.Add("swreadcardscene");
				strList.Add("bridgescene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 10)
			{
				strList.Add("swprofession");
				strList.Add("swreadcardscene");
				strList.Add("professionskinscene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 11)
			{
				// Section 11 takes "bodyscene" where most neighbouring sections have
				// "swreadcardscene", and like section 8 it adds "swrun" with "runnerscene".
				strList.Add("swbody");
				strList.Add("bodyscene");
				strList.Add("swrun");
				strList.Add("runnerscene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 12)
			{
				strList.Add("swfruit");
				strList.Add("swreadcardscene");
				strList.Add("monsterscene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 13)
			{
				// Section 13 also omits "swreadcardscene" and uses "familyrolescene" in its place.
				strList.Add("swfamily");
				strList.Add("familyrolescene");
				strList.Add("bridgescene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 14)
			{
				strList.Add("swcloth");
				strList.Add("swreadcardscene");
				strList.Add("changeskinscene");
				strList.Add("cardscene");
			}
		}
		else if(AppConst.cate_id == AppConst.cate_py)
		{
			// Each cate_py section lists its own sound bundles first, then one extra bundle, the
			// numbered level bundle and usually a game bundle. All ten sections end with the same
			// five bundles, "pyknow" through "pytong".
			if(AppConst.sec_id == 1)
			{
				strList.Add("pya");
				strList.Add("pyo");
				strList.Add("pye");
				strList.Add("pyi");
				strList.Add("pyu");
				strList.Add("pyv");
				// Odd sections 1, 3 and 5 pair "pydoll" with "pypuzzle", and even sections 2, 4
				// and 6 pair "pyline" with "pycandy". Sections 7 to 10 carry just one of these
				// four bundles.
				strList.Add("pydoll");
				// An int concatenated to a string is formatted as its decimal text. Inside this
				// branch sec_id is known to be 1, so the name is always "pylevel1"; in the branch
				// for section 10 it is "pylevel10".
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pypuzzle");
				// These five trailing names appear in the same order in every cate_py section of
				// this method.
				strList.Add("pyknow");
				strList.Add("pyread");
				strList.Add("pywrite");
				strList.Add("pypractice");
				strList.Add("pytong");
			}
			else if(AppConst.sec_id == 2)
			{
				strList.Add("pyb");
				strList.Add("pyp");
				strList.Add("pym");
				strList.Add("pyf");
				strList.Add("pyd");
				strList.Add("pyt");
				strList.Add("pyn");
				strList.Add("pyl");
				strList.Add("pyline");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pycandy");
				strList.Add("pyknow");
				strList.Add("pyread");
				strList.Add("pywrite");
				strList.Add("pypractice");
				strList.Add("pytong");
			}
			else if(AppConst.sec_id == 3)
			{
				strList.Add("pyg");
				strList.Add("pyk");
				strList.Add("pyh");
				strList.Add("pyj");
				strList.Add("pyq");
				strList.Add("pyx");
				strList.Add("pydoll");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pypuzzle");
				strList.Add("pyknow");
				strList.Add("pyread");
				strList.Add("pywrite");
				strList.Add("pypractice");
				strList.Add("pytong");
			}
			else if(AppConst.sec_id == 4)
			{
				strList.Add("pyz");
				strList.Add("pyc");
				strList.Add("pys");
				strList.Add("pyr");
				strList.Add("pyzh");
				strList.Add("pych");
				strList.Add("pysh");
				strList.Add("pyy");
				strList.Add("pyw");
				strList.Add("pyline");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pycandy");
				strList.Add("pyknow");
				strList.Add("pyread");
				strList.Add("pywrite");
				strList.Add("pypractice");
				strList.Add("pytong");
			}
			else if(AppConst.sec_id == 5)
			{
				strList.Add("pyai");
				strList.Add("pyei");
				strList.Add("pyui");
				strList.Add("pyao");
				strList.Add("pyou");
				strList.Add("pyiu");
				strList.Add("pyie");
				strList.Add("pyve");
				strList.Add("pyer");
				strList.Add("pydoll");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pypuzzle");
				strList.Add("pyknow");
				strList.Add("pyread");
				strList.Add("pywrite");
				strList.Add("pypractice");
				strList.Add("pytong");
			}
			else if(AppConst.sec_id == 6)
			{
				strList.Add("pyan");
				strList.Add("pyen");
				strList.Add("pyin");
				strList.Add("pyun");
				strList.Add("pyvn");
				strList.Add("pyang");
				strList.Add("pyeng");
				strList.Add("pying");
				strList.Add("pyong");
				strList.Add("pyline");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pycandy");
				strList.Add("pyknow");
				strList.Add("pyread");
				strList.Add("pywrite");
				strList.Add("pypractice");
				strList.Add("pytong");
			}
			else if(AppConst.sec_id == 7)
			{
				strList.Add("pyzhi");
				strList.Add("pychi");
				strList.Add("pyshi");
				strList.Add("pyri");
				// Section 7 has "pydoll" but no second game bundle, so its list is one entry
				// shorter than the pattern used by sections 1 to 6.
				strList.Add("pydoll");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pyknow");
				strList.Add("pyread");
				strList.Add("pywrite");
				strList.Add("pypractice");
				strList.Add("pytong");
			}
			else if(AppConst.sec_id == 8)
			{
				strList.Add("pyzi");
				strList.Add("pyci");
				strList.Add("pysi");
				strList.Add("pyyi");
				// In section 8 "pypuzzle" comes before the level bundle instead of after it. The
				// set of names is unaffected, but a caller that processes the list in order meets
				// them in this order.
				strList.Add("pypuzzle");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pyknow");
				strList.Add("pyread");
				strList.Add("pywrite");
				strList.Add("pypractice");
				strList.Add("pytong");
			}
			else if(AppConst.sec_id == 9)
			{
				strList.Add("pywu");
				strList.Add("pyyu");
				strList.Add("pyye");
				strList.Add("pyyue");
				strList.Add("pyline");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pyknow");
				strList.Add("pyread");
				strList.Add("pywrite");
				strList.Add("pypractice");
				strList.Add("pytong");
			}
			else if(AppConst.sec_id == 10)
			{
				strList.Add("pyyin");
				strList.Add("pyyun");
				strList.Add("pyyuan");
				strList.Add("pyying");
				strList.Add("pycandy");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pyknow");
				strList.Add("pyread");
				strList.Add("pywrite");
				strList.Add("pypractice");
				strList.Add("pytong");
			}
		}
		// Reached by every path; when no branch matched, the list is still the empty one created
		// at the start.
		return strList;
	}

	/// <summary>
	/// A variant of GetBundleList with a finer section numbering for category 1 and a larger
	/// cate_py set. Category 1 sections here each hold a single letter plus a shared scene, and
	/// cate_py sections add a level-list bundle, two panels and eighteen further panel bundles.
	/// </summary>
	public static List<string> GetBundleList1()
	{
		List<string> strList = new List<string>();
		// As in GetBundleList, category 1 is tested before cate_py, so the cate_py branch is taken
		// only when cate_id is not 1.
		if(AppConst.cate_id == 1)
		{
			// Sections 1 to 26 give one letter each, a to z in order, with the scene bundle of the
			// letter's group in GetBundleList. Section 1 to 4 share "yyscene1", 5 to 8 "yyscene2",
			// 9 to 12 "yyscene3", 13 to 16 "yyscene4", 17 to 21 "yyscene5" and 22 to 26
			// "yyscene6".
			if(AppConst.sec_id == 1)
			{
				strList.Add("a");
				strList.Add("yyscene1");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 2)
			{
				strList.Add("b");
				strList.Add("yyscene1");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 3)
			{
				strList.Add("c");
				strList.Add("yyscene1");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 4)
			{
				strList.Add("d");
				strList.Add("yyscene1");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 5)
			{
				strList.Add("e");
				strList.Add("yyscene2");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 6)
			{
				strList.Add("f");
				strList.Add("yyscene2");
				strList.Add("cards");
			}
			// This starts a new if-chain rather than continuing the previous else-if chain, and
			// the same happens for sections 13, 19 and 25. Because each chain tests a different
			// range of sec_id values, at most one block across all the chains matches: for sec_id
			// 5 the first chain adds "e", "yyscene2" and "cards", and every later chain finds no
			// match.
			if(AppConst.sec_id == 7)
			{
				strList.Add("g");
				strList.Add("yyscene2");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 8)
			{
				strList.Add("h");
				strList.Add("yyscene2");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 9)
			{
				strList.Add("i");
				strList.Add("yyscene3");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 10)
			{
				strList.Add("j");
				strList.Add("yyscene3");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 11)
			{
				strList.Add("k");
				strList.Add("yyscene3");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 12)
			{
				strList.Add("l");
				strList.Add("yyscene3");
				strList.Add("cards");
			}
			// Sections 13 to 18 form the third chain; 13 to 16 share "yyscene4" and 17 and 18
			// begin the "yyscene5" group.
			if(AppConst.sec_id == 13)
			{
				strList.Add("m");
				strList.Add("yyscene4");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 14)
			{
				strList.Add("n");
				strList.Add("yyscene4");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 15)
			{
				strList.Add("o");
				strList.Add("yyscene4");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 16)
			{
				strList.Add("p");
				strList.Add("yyscene4");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 17)
			{
				strList.Add("q");
				strList.Add("yyscene5");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 18)
			{
				strList.Add("r");
				strList.Add("yyscene5");
				strList.Add("cards");
			}
			// Sections 19 to 24 form the fourth chain. The "yyscene5" group ends at 21, which
			// makes it five letters long, q to u.
			if(AppConst.sec_id == 19)
			{
				strList.Add("s");
				strList.Add("yyscene5");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 20)
			{
				strList.Add("t");
				strList.Add("yyscene5");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 21)
			{
				strList.Add("u");
				strList.Add("yyscene5");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 22)
			{
				strList.Add("v");
				strList.Add("yyscene6");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 23)
			{
				strList.Add("w");
				strList.Add("yyscene6");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 24)
			{
				strList.Add("x");
				strList.Add("yyscene6");
				strList.Add("cards");
			}
			// The last chain covers the final two letters and then the topic sections 27 to 34.
			if(AppConst.sec_id == 25)
			{
				strList.Add("y");
				strList.Add("yyscene6");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 26)
			{
				strList.Add("z");
				strList.Add("yyscene6");
				strList.Add("cards");
			}
			else if(AppConst.sec_id == 27)
			{
				// Sections 27 to 34 give the same lists as sections 7 to 14 of GetBundleList, with
				// the section number shifted by 20. For example, sec_id 28 here matches sec_id 8
				// there: "swanimal", "swreadcardscene", "swrun", "runnerscene", "cardscene".
				strList.Add("swnumber");
				strList.Add("swreadcardscene");
				strList.Add("monsterscene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 28)
			{
				strList.Add("swanimal");
				strList.Add("swreadcardscene");
				strList.Add("swrun");
				strList.Add("runnerscene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 29)
			{
				strList.Add("swcolor");
				strList.Add("swreadcardscene");
				strList.Add("bridgescene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 30)
			{
				strList.Add("swprofession");
				strList.Add("swreadcardscene");
				strList.Add("professionskinscene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 31)
			{
				strList.Add("swbody");
				strList.Add("bodyscene");
				strList.Add("swrun");
				strList.Add("runnerscene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 32)
			{
				strList.Add("swfruit");
				strList.Add("swreadcardscene");
				strList.Add("monsterscene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 33)
			{
				strList.Add("swfamily");
				strList.Add("familyrolescene");
				strList.Add("bridgescene");
				strList.Add("cardscene");
			}
			else if(AppConst.sec_id == 34)
			{
				strList.Add("swcloth");
				strList.Add("swreadcardscene");
				strList.Add("changeskinscene");
				strList.Add("cardscene");
			}
		}
		else if(AppConst.cate_id == AppConst.cate_py)
		{
			// Each cate_py section here begins with the same entries, in the same order, as that
			// section in GetBundleList up to its game bundle. It then drops the five shared
			// trailing names of GetBundleList and adds the level-list bundle, "pyrsxl", the read
			// and write panels and eighteen panel bundles that are identical in every section.
			if(AppConst.sec_id == 1)
			{
				strList.Add("pya");
				strList.Add("pyo");
				strList.Add("pye");
				strList.Add("pyi");
				strList.Add("pyu");
				strList.Add("pyv");
				strList.Add("pydoll");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pypuzzle");
				// Built the same way as the level name, so sec_id 1 gives "pylevellist1" and
				// sec_id 10 gives "pylevellist10".
				strList.Add("pylevellist" + AppConst.sec_id);
				strList.Add("pyrsxl");
				strList.Add("readpanel");
				strList.Add("writepanel");
				// ToLower is applied to every panel name in this method, which keeps these entries
				// in the same lowercase form as the rest of the list.
				strList.Add("balloonpanel".ToLower());
				strList.Add("giftpanel".ToLower());
				strList.Add("clickeggpanel".ToLower());
				strList.Add("hornpanel".ToLower());
				strList.Add("frogpanel".ToLower());
				strList.Add("spiderpanel".ToLower());
				strList.Add("fishpanel".ToLower());
				strList.Add("birdpanel".ToLower());
				strList.Add("cakepanel".ToLower());
				strList.Add("storagepanel".ToLower());
				strList.Add("juicepanel".ToLower());
				strList.Add("shapepanel".ToLower());
				strList.Add("hatpanel".ToLower());
				strList.Add("giftppanel".ToLower());
				strList.Add("popcornpanel".ToLower());
				// This is the one panel name with a digit in it, and the digit is fixed rather
				// than taken from sec_id.
				strList.Add("trainpanel1".ToLower());
				strList.Add("shippanel".ToLower());
				strList.Add("fireworkspanel".ToLower());
			}
			else if(AppConst.sec_id == 2)
			{
				strList.Add("pyb");
				strList.Add("pyp");
				strList.Add("pym");
				strList.Add("pyf");
				strList.Add("pyd");
				strList.Add("pyt");
				strList.Add("pyn");
				strList.Add("pyl");
				strList.Add("pyline");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pycandy");
				strList.Add("pylevellist" + AppConst.sec_id);
				strList.Add("pyrsxl");
				strList.Add("readpanel");
				strList.Add("writepanel");
				strList.Add("balloonpanel".ToLower());
				strList.Add("giftpanel".ToLower());
				strList.Add("clickeggpanel".ToLower());
				strList.Add("hornpanel".ToLower());
				strList.Add("frogpanel".ToLower());
				strList.Add("spiderpanel".ToLower());
				strList.Add("fishpanel".ToLower());
				strList.Add("birdpanel".ToLower());
				strList.Add("cakepanel".ToLower());
				strList.Add("storagepanel".ToLower());
				strList.Add("juicepanel".ToLower());
				strList.Add("shapepanel".ToLower());
				strList.Add("hatpanel".ToLower());
				strList.Add("giftppanel".ToLower());
				strList.Add("popcornpanel".ToLower());
				strList.Add("trainpanel1".ToLower());
				strList.Add("shippanel".ToLower());
				strList.Add("fireworkspanel".ToLower());
			}
			else if(AppConst.sec_id == 3)
			{
				strList.Add("pyg");
				strList.Add("pyk");
				strList.Add("pyh");
				strList.Add("pyj");
				strList.Add("pyq");
				strList.Add("pyx");
				strList.Add("pydoll");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pypuzzle");
				strList.Add("pylevellist" + AppConst.sec_id);
				strList.Add("pyrsxl");
				strList.Add("readpanel");
				strList.Add("writepanel");
				strList.Add("balloonpanel".ToLower());
				strList.Add("giftpanel".ToLower());
				strList.Add("clickeggpanel".ToLower());
				strList.Add("hornpanel".ToLower());
				strList.Add("frogpanel".ToLower());
				strList.Add("spiderpanel".ToLower());
				strList.Add("fishpanel".ToLower());
				strList.Add("birdpanel".ToLower());
				strList.Add("cakepanel".ToLower());
				strList.Add("storagepanel".ToLower());
				strList.Add("juicepanel".ToLower());
				strList.Add("shapepanel".ToLower());
				strList.Add("hatpanel".ToLower());
				strList.Add("giftppanel".ToLower());
				strList.Add("popcornpanel".ToLower());
				strList.Add("trainpanel1".ToLower());
				strList.Add("shippanel".ToLower());
				strList.Add("fireworkspanel".ToLower());
			}
			else if(AppConst.sec_id == 4)
			{
				strList.Add("pyz");
				strList.Add("pyc");
				strList.Add("pys");
				strList.Add("pyr");
				strList.Add("pyzh");
				strList.Add("pych");
				strList.Add("pysh");
				strList.Add("pyy");
				strList.Add("pyw");
				strList.Add("pyline");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pycandy");
				strList.Add("pylevellist" + AppConst.sec_id);
				strList.Add("pyrsxl");
				strList.Add("readpanel");
				strList.Add("writepanel");
				strList.Add("balloonpanel".ToLower());
				strList.Add("giftpanel".ToLower());
				strList.Add("clickeggpanel".ToLower());
				strList.Add("hornpanel".ToLower());
				strList.Add("frogpanel".ToLower());
				strList.Add("spiderpanel".ToLower());
				strList.Add("fishpanel".ToLower());
				strList.Add("birdpanel".ToLower());
				strList.Add("cakepanel".ToLower());
				strList.Add("storagepanel".ToLower());
				strList.Add("juicepanel".ToLower());
				strList.Add("shapepanel".ToLower());
				strList.Add("hatpanel".ToLower());
				strList.Add("giftppanel".ToLower());
				strList.Add("popcornpanel".ToLower());
				strList.Add("trainpanel1".ToLower());
				strList.Add("shippanel".ToLower());
				strList.Add("fireworkspanel".ToLower());
			}
			else if(AppConst.sec_id == 5)
			{
				strList.Add("pyai");
				strList.Add("pyei");
				strList.Add("pyui");
				strList.Add("pyao");
				strList.Add("pyou");
				strList.Add("pyiu");
				strList.Add("pyie");
				strList.Add("pyve");
				strList.Add("pyer");
				strList.Add("pydoll");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pypuzzle");
				strList.Add("pylevellist" + AppConst.sec_id);
				strList.Add("pyrsxl");
				strList.Add("readpanel");
				strList.Add("writepanel");
				strList.Add("balloonpanel".ToLower());
				strList.Add("giftpanel".ToLower());
				strList.Add("clickeggpanel".ToLower());
				strList.Add("hornpanel".ToLower());
				strList.Add("frogpanel".ToLower());
				strList.Add("spiderpanel".ToLower());
				strList.Add("fishpanel".ToLower());
				strList.Add("birdpanel".ToLower());
				strList.Add("cakepanel".ToLower());
				strList.Add("storagepanel".ToLower());
				strList.Add("juicepanel".ToLower());
				strList.Add("shapepanel".ToLower());
				strList.Add("hatpanel".ToLower());
				strList.Add("giftppanel".ToLower());
				strList.Add("popcornpanel".ToLower());
				strList.Add("trainpanel1".ToLower());
				strList.Add("shippanel".ToLower());
				strList.Add("fireworkspanel".ToLower());
			}
			else if(AppConst.sec_id == 6)
			{
				strList.Add("pyan");
				strList.Add("pyen");
				strList.Add("pyin");
				strList.Add("pyun");
				strList.Add("pyvn");
				strList.Add("pyang");
				strList.Add("pyeng");
				strList.Add("pying");
				strList.Add("pyong");
				strList.Add("pyline");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pycandy");
				strList.Add("pylevellist" + AppConst.sec_id);
				strList.Add("pyrsxl");
				strList.Add("readpanel");
				strList.Add("writepanel");
				strList.Add("balloonpanel".ToLower());
				strList.Add("giftpanel".ToLower());
				strList.Add("clickeggpanel".ToLower());
				strList.Add("hornpanel".ToLower());
				strList.Add("frogpanel".ToLower());
				strList.Add("spiderpanel".ToLower());
				strList.Add("fishpanel".ToLower());
				strList.Add("birdpanel".ToLower());
				strList.Add("cakepanel".ToLower());
				strList.Add("storagepanel".ToLower());
				strList.Add("juicepanel".ToLower());
				strList.Add("shapepanel".ToLower());
				strList.Add("hatpanel".ToLower());
				strList.Add("giftppanel".ToLower());
				strList.Add("popcornpanel".ToLower());
				strList.Add("trainpanel1".ToLower());
				strList.Add("shippanel".ToLower());
				strList.Add("fireworkspanel".ToLower());
			}
			else if(AppConst.sec_id == 7)
			{
				strList.Add("pyzhi");
				strList.Add("pychi");
				strList.Add("pyshi");
				strList.Add("pyri");
				strList.Add("pydoll");
				// Section 7 again has no game bundle after its level bundle, so "pylevellist7"
				// directly follows "pylevel7".
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pylevellist" + AppConst.sec_id);
				strList.Add("pyrsxl");
				strList.Add("readpanel");
				strList.Add("writepanel");
				strList.Add("balloonpanel".ToLower());
				strList.Add("giftpanel".ToLower());
				strList.Add("clickeggpanel".ToLower());
				strList.Add("hornpanel".ToLower());
				strList.Add("frogpanel".ToLower());
				strList.Add("spiderpanel".ToLower());
				strList.Add("fishpanel".ToLower());
				strList.Add("birdpanel".ToLower());
				strList.Add("cakepanel".ToLower());
				strList.Add("storagepanel".ToLower());
				strList.Add("juicepanel".ToLower());
				strList.Add("shapepanel".ToLower());
				strList.Add("hatpanel".ToLower());
				strList.Add("giftppanel".ToLower());
				strList.Add("popcornpanel".ToLower());
				strList.Add("trainpanel1".ToLower());
				strList.Add("shippanel".ToLower());
				strList.Add("fireworkspanel".ToLower());
			}
			else if(AppConst.sec_id == 8)
			{
				strList.Add("pyzi");
				strList.Add("pyci");
				strList.Add("pysi");
				strList.Add("pyyi");
				strList.Add("pypuzzle");
				// As in GetBundleList, section 8 places "pypuzzle" before its level bundle.
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pylevellist" + AppConst.sec_id);
				strList.Add("pyrsxl");
				strList.Add("readpanel");
				strList.Add("writepanel");
				strList.Add("balloonpanel".ToLower());
				strList.Add("giftpanel".ToLower());
				strList.Add("clickeggpanel".ToLower());
				strList.Add("hornpanel".ToLower());
				strList.Add("frogpanel".ToLower());
				strList.Add("spiderpanel".ToLower());
				strList.Add("fishpanel".ToLower());
				strList.Add("birdpanel".ToLower());
				strList.Add("cakepanel".ToLower());
				strList.Add("storagepanel".ToLower());
				strList.Add("juicepanel".ToLower());
				strList.Add("shapepanel".ToLower());
				strList.Add("hatpanel".ToLower());
				strList.Add("giftppanel".ToLower());
				strList.Add("popcornpanel".ToLower());
				strList.Add("trainpanel1".ToLower());
				strList.Add("shippanel".ToLower());
				strList.Add("fireworkspanel".ToLower());
			}
			else if(AppConst.sec_id == 9)
			{
				strList.Add("pywu");
				strList.Add("pyyu");
				strList.Add("pyye");
				strList.Add("pyyue");
				strList.Add("pyline");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pylevellist" + AppConst.sec_id);
				strList.Add("pyrsxl");
				strList.Add("readpanel");
				strList.Add("writepanel");
				strList.Add("balloonpanel".ToLower());
				strList.Add("giftpanel".ToLower());
				strList.Add("clickeggpanel".ToLower());
				strList.Add("hornpanel".ToLower());
				strList.Add("frogpanel".ToLower());
				strList.Add("spiderpanel".ToLower());
				strList.Add("fishpanel".ToLower());
				strList.Add("birdpanel".ToLower());
				strList.Add("cakepanel".ToLower());
				strList.Add("storagepanel".ToLower());
				strList.Add("juicepanel".ToLower());
				strList.Add("shapepanel".ToLower());
				strList.Add("hatpanel".ToLower());
				strList.Add("giftppanel".ToLower());
				strList.Add("popcornpanel".ToLower());
				strList.Add("trainpanel1".ToLower());
				strList.Add("shippanel".ToLower());
				strList.Add("fireworkspanel".ToLower());
			}
			else if(AppConst.sec_id == 10)
			{
				strList.Add("pyyin");
				strList.Add("pyyun");
				strList.Add("pyyuan");
				strList.Add("pyying");
				strList.Add("pycandy");
				strList.Add("pylevel" + AppConst.sec_id);
				strList.Add("pylevellist" + AppConst.sec_id);
				strList.Add("pyrsxl");
				strList.Add("readpanel");
				strList.Add("writepanel");
				strList.Add("balloonpanel".ToLower());
				strList.Add("giftpanel".ToLower());
				strList.Add("clickeggpanel".ToLower());
				strList.Add("hornpanel".ToLower());
				strList.Add("frogpanel".ToLower());
				strList.Add("spiderpanel".ToLower());
				strList.Add("fishpanel".ToLower());
				strList.Add("birdpanel".ToLower());
				strList.Add("cakepanel".ToLower());
				strList.Add("storagepanel".ToLower());
				strList.Add("juicepanel".ToLower());
				strList.Add("shapepanel".ToLower());
				strList.Add("hatpanel".ToLower());
				strList.Add("giftppanel".ToLower());
				strList.Add("popcornpanel".ToLower());
				strList.Add("trainpanel1".ToLower());
				strList.Add("shippanel".ToLower());
				strList.Add("fireworkspanel".ToLower());
			}
		}
		// When no branch matched, this returns the empty list created at the start of the method.
		return strList;
	}

	/// <summary>
	/// Returns the bundles for one practice unit chosen by index. Only category 1 with sec_id 15
	/// and cate_py with sec_id 11 are handled; these section numbers are one past the ranges that
	/// GetBundleList handles for the same categories, so GetBundleList returns an empty list for
	/// them.
	/// </summary>
	public static List<string> GetPracticeBundleList(int index)
	{
		// As in the other methods, each call builds its own list, and unmatched input gives an
		// empty list.
		List<string> strList = new List<string>();
		// Category 1 is again tested before cate_py, so the cate_py branch is reached only when
		// cate_id is not 1.
		if(AppConst.cate_id == 1)
		{
			// Any other category 1 section returns an empty list regardless of index.
			if(AppConst.sec_id == 15)
			{
				// With item_id 1, index picks one letter by its position in the alphabet: index 1
				// gives "a", index 3 gives "c" and index 26 gives "z". Index 0, a negative index
				// or an index above 26 leaves the list empty.
				if(AppConst.item_id == 1)
				{
					if(index == 1)
					{
						// These single-letter entries carry no "cards" bundle, unlike the grouped
						// practice lists below.
						strList.Add("a");
					}
					else if(index == 2)
					{
						strList.Add("b");
					}
					else if(index == 3)
					{
						strList.Add("c");
					}
					else if(index == 4)
					{
						strList.Add("d");
					}
					else if(index == 5)
					{
						strList.Add("e");
					}
					else if(index == 6)
					{
						strList.Add("f");
					}
					else if(index == 7)
					{
						strList.Add("g");
					}
					else if(index == 8)
					{
						strList.Add("h");
					}
					else if(index == 9)
					{
						strList.Add("i");
					}
					else if(index == 10)
					{
						strList.Add("j");
					}
					else if(index == 11)
					{
						strList.Add("k");
					}
					else if(index == 12)
					{
						strList.Add("l");
					}
					else if(index == 13)
					{
						strList.Add("m");
					}
					else if(index == 14)
					{
						strList.Add("n");
					}
					else if(index == 15)
					{
						strList.Add("o");
					}
					else if(index == 16)
					{
						strList.Add("p");
					}
					else if(index == 17)
					{
						strList.Add("q");
					}
					else if(index == 18)
					{
						strList.Add("r");
					}
					else if(index == 19)
					{
						strList.Add("s");
					}
					else if(index == 20)
					{
						strList.Add("t");
					}
					else if(index == 21)
					{
						strList.Add("u");
					}
					else if(index == 22)
					{
						strList.Add("v");
					}
					else if(index == 23)
					{
						strList.Add("w");
					}
					else if(index == 24)
					{
						strList.Add("x");
					}
					else if(index == 25)
					{
						strList.Add("y");
					}
					else if(index == 26)
					{
						strList.Add("z");
					}
				}
				else if(index == 1)
				{
					// Reached only when item_id is not 1; index 1 to 6 then selects the same
					// letter groups as GetBundleList sections 1 to 6, followed by "cards" but
					// without a scene bundle. Any other index leaves the list empty.
					strList.Add("a");
					strList.Add("b");
					strList.Add("c");
					strList.Add("d");
					strList.Add("cards");
				}
				else if(index == 2)
				{
					strList.Add("e");
					strList.Add("f");
					strList.Add("g");
					strList.Add("h");
					strList.Add("cards");
				}
				else if(index == 3)
				{
					strList.Add("i");
					strList.Add("j");
					strList.Add("k");
					strList.Add("l");
					strList.Add("cards");
				}
				else if(index == 4)
				{
					strList.Add("m");
					strList.Add("n");
					strList.Add("o");
					strList.Add("p");
					strList.Add("cards");
				}
				else if(index == 5)
				{
					// Groups 5 and 6 again hold five letters each, so these two lists have six
					// entries and the first four groups have five.
					strList.Add("q");
					strList.Add("r");
					strList.Add("s");
					strList.Add("t");
					strList.Add("u");
					strList.Add("cards");
				}
				else if(index == 6)
				{
					strList.Add("v");
					strList.Add("w");
					strList.Add("x");
					strList.Add("y");
					strList.Add("z");
					strList.Add("cards");
				}
			}
		}
		else if(AppConst.cate_id == AppConst.cate_py)
		{
			// Any other cate_py section returns an empty list.
			if(AppConst.sec_id == 11)
			{
				// Added before the index is examined, so an index outside 1 to 16 still returns a
				// one-entry list holding only this scene.
				strList.Add("pypracticescene");
				if(index == 1)
				{
					strList.Add("pya");
					strList.Add("pyo");
					strList.Add("pye");
					// The digit matches the cate_py section whose list in GetBundleList holds
					// these same sound bundles. Indexes 1 and 2 split section 1's six sounds into
					// two sets of three and share "pylianxi1"; indexes 3 and 4 split section 5's
					// nine sounds and share "pylianxi5".
					strList.Add("pylianxi1");
					// For indexes 1 to 12 the final game bundle cycles through train, candy and
					// sea. Indexes 1, 4, 7 and 10 get "pylianxitrain", indexes 2, 5, 8 and 11 get
					// "pylianxicandy", and indexes 3, 6, 9 and 12 get "pylianxisea".
					strList.Add("pylianxitrain");
				}
				else if(index == 2)
				{
					strList.Add("pyi");
					strList.Add("pyu");
					strList.Add("pyv");
					strList.Add("pylianxi1");
					strList.Add("pylianxicandy");
				}
				else if(index == 3)
				{
					strList.Add("pyai");
					strList.Add("pyei");
					strList.Add("pyui");
					strList.Add("pyao");
					// Indexes 3 and 4 use "pylianxi5" and indexes 5 and 6 use "pylianxi6", so the
					// practice order does not follow the section numbering: section 2's sounds
					// come only at indexes 7 and 8.
					strList.Add("pylianxi5");
					strList.Add("pylianxisea");
				}
				else if(index == 4)
				{
					strList.Add("pyou");
					strList.Add("pyiu");
					strList.Add("pyie");
					strList.Add("pyve");
					strList.Add("pyer");
					strList.Add("pylianxi5");
					strList.Add("pylianxitrain");
				}
				else if(index == 5)
				{
					strList.Add("pyan");
					strList.Add("pyen");
					strList.Add("pyin");
					strList.Add("pyun");
					strList.Add("pylianxi6");
					strList.Add("pylianxicandy");
				}
				else if(index == 6)
				{
					strList.Add("pyvn");
					strList.Add("pyang");
					strList.Add("pyeng");
					strList.Add("pying");
					strList.Add("pyong");
					strList.Add("pylianxi6");
					strList.Add("pylianxisea");
				}
				else if(index == 7)
				{
					// Indexes 7 to 12 cover sections 2, 3 and 4, each split into two practice
					// units that share one numbered bundle. For example, index 9 takes "pyg",
					// "pyk", "pyh" and "pylianxi3".
					strList.Add("pyb");
					strList.Add("pyp");
					strList.Add("pym");
					strList.Add("pyf");
					strList.Add("pylianxi2");
					strList.Add("pylianxitrain");
				}
				else if(index == 8)
				{
					strList.Add("pyd");
					strList.Add("pyt");
					strList.Add("pyn");
					strList.Add("pyl");
					strList.Add("pylianxi2");
					strList.Add("pylianxicandy");
				}
				else if(index == 9)
				{
					strList.Add("pyg");
					strList.Add("pyk");
					strList.Add("pyh");
					// Indexes 9 and 10 hold three sound bundles each, so their lists are one entry
					// shorter than most of the others here.
					strList.Add("pylianxi3");
					strList.Add("pylianxisea");
				}
				else if(index == 10)
				{
					strList.Add("pyj");
					strList.Add("pyq");
					strList.Add("pyx");
					strList.Add("pylianxi3");
					strList.Add("pylianxitrain");
				}
				else if(index == 11)
				{
					strList.Add("pyz");
					strList.Add("pyc");
					strList.Add("pys");
					strList.Add("pyr");
					strList.Add("pylianxi4");
					strList.Add("pylianxicandy");
				}
				else if(index == 12)
				{
					strList.Add("pyzh");
					strList.Add("pych");
					strList.Add("pysh");
					strList.Add("pyy");
					strList.Add("pyw");
					strList.Add("pylianxi4");
					strList.Add("pylianxisea");
				}
				else if(index == 13)
				{
					// Indexes 13 to 16 each take a whole section's four sounds, from sections 7 to
					// 10, with the numbered bundle matching that section. The games alternate:
					// "pyshoot" for 13 and 15, "pywhacamole" for 14 and 16.
					strList.Add("pyzhi");
					strList.Add("pychi");
					strList.Add("pyshi");
					strList.Add("pyri");
					strList.Add("pylianxi7");
					strList.Add("pyshoot");
				}
				else if(index == 14)
				{
					strList.Add("pyzi");
					strList.Add("pyci");
					strList.Add("pysi");
					strList.Add("pyyi");
					strList.Add("pylianxi8");
					strList.Add("pywhacamole");
				}
				else if(index == 15)
				{
					strList.Add("pywu");
					strList.Add("pyyu");
					strList.Add("pyye");
					strList.Add("pyyue");
					strList.Add("pylianxi9");
					strList.Add("pyshoot");
				}
				else if(index == 16)
				{
					strList.Add("pyyin");
					strList.Add("pyyun");
					strList.Add("pyyuan");
					strList.Add("pyying");
					strList.Add("pylianxi10");
					strList.Add("pywhacamole");
				}
			}
		}
		// Every path ends here; an unmatched category, section or item id, or an unhandled index,
		// returns the empty or scene-only list described above.
		return strList;
	}

}
