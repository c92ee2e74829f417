#pragma warning disable 1591

/// <summary>
/// A holder with no instance members: every member is a const or the nested enum, so callers reach
/// them through the type name and an instance would carry nothing. C# const values are copied into
/// the calling code when it is compiled. Renumbering an entry here therefore leaves any
/// already-built assembly using the old number until that assembly is rebuilt. Because these are
/// constants, callers can use them as switch case labels and as attribute arguments.
/// </summary>
public class LocalizedTags {

	/// <summary>
	/// ASGN values form two gap-free runs: 299–320 and 551–561. Alphabetical listing hides this:
	/// ACNE_4 (302) comes first although HEADACHE_4 (299) is the lowest. Above 320, the next keys
	/// belong to other families: 321 is T_VGF_ROBOT_WR_10MIN_NAME, and 562 is
	/// T_SCN_ROASTEDCHICKEN_NAME. An entry added to either run therefore cannot stay contiguous
	/// with it.
	/// </summary>
	public const int T_ASGN_ACNE_4 = 302;
	public const int T_ASGN_ACNEHEADACHE_6 = 303;
	public const int T_ASGN_ASHTHMA_4 = 305;
	public const int T_ASGN_BLIND_4 = 304;
	public const int T_ASGN_BURNED_4 = 555;
	public const int T_ASGN_CENSORED_4 = 554;
	public const int T_ASGN_CHICKENPOX_4 = 552;
	public const int T_ASGN_CHRONICSMOKER_4 = 553;
	public const int T_ASGN_COLLEGESTUDENT_4 = 301;
	public const int T_ASGN_CRAZYGUY_4 = 556;
	/// <summary>
	/// The _T suffix runs 1 to 5 with consecutive values, but the digit in front of it repeats:
	/// ECSTATIC_2_T2 and ECSTATIC_2_T3 share a 2. So the T number, not the middle digit, picks the
	/// key. ECSTATIC value = 315 + T (T1 = 316, T5 = 320). The PATIENTS_3 keys below follow 310 + T
	/// (T1 = 311, T5 = 315).
	/// </summary>
	public const int T_ASGN_ECSTATIC_1_T1 = 316;
	public const int T_ASGN_ECSTATIC_2_T2 = 317;
	public const int T_ASGN_ECSTATIC_2_T3 = 318;
	public const int T_ASGN_ECSTATIC_3_T4 = 319;
	public const int T_ASGN_ECSTATIC_3_T5 = 320;
	public const int T_ASGN_EGOMANIAC_4 = 309;
	public const int T_ASGN_HEADACHE_4 = 299;
	public const int T_ASGN_HEADACHE_DISCHARGE_3 = 300;
	public const int T_ASGN_INSOMNIA_4 = 307;
	public const int T_ASGN_NARCOLEPSY_4 = 561;
	/// <summary>
	/// All five PATIENTS_3 keys share the middle digit 3, and only the T suffix tells them apart.
	/// Their run 311–315 ends right where ECSTATIC_1_T1 (316) begins.
	/// </summary>
	public const int T_ASGN_PATIENTS_3_T1 = 311;
	public const int T_ASGN_PATIENTS_3_T2 = 312;
	public const int T_ASGN_PATIENTS_3_T3 = 313;
	public const int T_ASGN_PATIENTS_3_T4 = 314;
	public const int T_ASGN_PATIENTS_3_T5 = 315;
	/// <summary>
	/// POISONED_4 at 551 opens the upper ASGN run. The value right before it, 550, is
	/// T_SCN_TUTORIAL8_21, the last of the numbered tutorial keys.
	/// </summary>
	public const int T_ASGN_POISONED_4 = 551;
	public const int T_ASGN_PREGNANT_4 = 308;
	public const int T_ASGN_SCHIZOPHRENIA_4 = 560;
	public const int T_ASGN_SINGER_4 = 558;
	public const int T_ASGN_SUNBURN_4 = 559;
	public const int T_ASGN_TOURETTE_4 = 557;
	public const int T_ASGN_UGLY_4 = 306;
	public const int T_ASGN_ULCER_4 = 310;
	/// <summary>
	/// GRAVEYARD_n = 855 + n for n from 1 to 25: _1 = 856, _10 = 865, _25 = 880. Names sort as
	/// text, so _10 through _19 are listed before _2, and _2 (857) shows up right after _19 (874).
	/// A loop computing 855 + n gives the right key only for 1 to 25. The value 881 after the range
	/// is taken by T_SAY_NURSE_EMPTRYTRASH.
	/// </summary>
	public const int T_SAY_DOC_GRAVEYARD_1 = 856;
	public const int T_SAY_DOC_GRAVEYARD_10 = 865;
	public const int T_SAY_DOC_GRAVEYARD_11 = 866;
	public const int T_SAY_DOC_GRAVEYARD_12 = 867;
	public const int T_SAY_DOC_GRAVEYARD_13 = 868;
	public const int T_SAY_DOC_GRAVEYARD_14 = 869;
	public const int T_SAY_DOC_GRAVEYARD_15 = 870;
	public const int T_SAY_DOC_GRAVEYARD_16 = 871;
	public const int T_SAY_DOC_GRAVEYARD_17 = 872;
	public const int T_SAY_DOC_GRAVEYARD_18 = 873;
	public const int T_SAY_DOC_GRAVEYARD_19 = 874;
	public const int T_SAY_DOC_GRAVEYARD_2 = 857;
	public const int T_SAY_DOC_GRAVEYARD_20 = 875;
	public const int T_SAY_DOC_GRAVEYARD_21 = 876;
	public const int T_SAY_DOC_GRAVEYARD_22 = 877;
	public const int T_SAY_DOC_GRAVEYARD_23 = 878;
	public const int T_SAY_DOC_GRAVEYARD_24 = 879;
	public const int T_SAY_DOC_GRAVEYARD_25 = 880;
	public const int T_SAY_DOC_GRAVEYARD_3 = 858;
	public const int T_SAY_DOC_GRAVEYARD_4 = 859;
	public const int T_SAY_DOC_GRAVEYARD_5 = 860;
	public const int T_SAY_DOC_GRAVEYARD_6 = 861;
	public const int T_SAY_DOC_GRAVEYARD_7 = 862;
	public const int T_SAY_DOC_GRAVEYARD_8 = 863;
	public const int T_SAY_DOC_GRAVEYARD_9 = 864;
	/// <summary>
	/// The two NURSE keys are not neighbours. 881 follows the graveyard run. 841 sits between
	/// T_SCN_SPACEDOUT_LOST (840) and T_UI_NETWORKREQUIRED_TO_DOWNLOAD (842). Their shared name
	/// prefix says nothing about where their numbers lie.
	/// </summary>
	public const int T_SAY_NURSE_EMPTRYTRASH = 881;
	public const int T_SAY_NURSE_NEEDCHAIRSBEDS = 841;
	/// <summary>
	/// The most common SCN block has five keys with consecutive values in the order NAME, DESCRIP,
	/// EMAIL_BODY, WON, LOST. CONFLAGRATION is 574, 575, 576, 577, 578. The same shape holds for
	/// FEEDBEAST, HOSPITALDASH, HOSPLOVE, IMPATIENCE, MSYUCK, ROASTEDCHICKEN, TRIAGE1, TRIAGE2 and
	/// WHACKMANIAC. Some other blocks order their slots differently, so NAME + 3 is WON here but
	/// not everywhere.
	/// </summary>
	public const int T_SCN_CONFLAGRATION_DESCRIP = 575;
	public const int T_SCN_CONFLAGRATION_EMAIL_BODY = 576;
	public const int T_SCN_CONFLAGRATION_LOST = 578;
	public const int T_SCN_CONFLAGRATION_NAME = 574;
	public const int T_SCN_CONFLAGRATION_WON = 577;
	/// <summary>
	/// EMAIL_FROM (345) and EMAIL_SUBJECT (346) carry no block name. They sit inside the all-SCN
	/// run 340–371, between TRIAGE1 (340–344) and IMPATIENCE (347–351), so they do not belong to
	/// either neighbour's five-key block.
	/// </summary>
	public const int T_SCN_EMAIL_FROM = 345;
	public const int T_SCN_EMAIL_SUBJECT = 346;
	public const int T_SCN_FEEDBEAST_DESCRIP = 358;
	public const int T_SCN_FEEDBEAST_EMAIL_BODY = 359;
	public const int T_SCN_FEEDBEAST_LOST = 361;
	public const int T_SCN_FEEDBEAST_NAME = 357;
	public const int T_SCN_FEEDBEAST_WON = 360;
	/// <summary>
	/// GAUNTLET blocks have four keys and no LOST. GAUNTLET1 goes NAME 814, EMAIL 815, DESCRIP 816,
	/// WON 817. GAUNTLET2 to 5 use a different order, DESCRIP, EMAIL, NAME, WON, starting at 818 +
	/// 4 × (k − 2). For k = 5 that gives 830, 831, 832, 833. The slot name also changes from
	/// EMAIL_BODY to plain EMAIL here.
	/// </summary>
	public const int T_SCN_GAUNTLET1_DESCRIP = 816;
	public const int T_SCN_GAUNTLET1_EMAIL = 815;
	public const int T_SCN_GAUNTLET1_NAME = 814;
	public const int T_SCN_GAUNTLET1_WON = 817;
	public const int T_SCN_GAUNTLET2_DESCRIP = 818;
	public const int T_SCN_GAUNTLET2_EMAIL = 819;
	public const int T_SCN_GAUNTLET2_NAME = 820;
	public const int T_SCN_GAUNTLET2_WON = 821;
	public const int T_SCN_GAUNTLET3_DESCRIP = 822;
	public const int T_SCN_GAUNTLET3_EMAIL = 823;
	public const int T_SCN_GAUNTLET3_NAME = 824;
	public const int T_SCN_GAUNTLET3_WON = 825;
	public const int T_SCN_GAUNTLET4_DESCRIP = 826;
	public const int T_SCN_GAUNTLET4_EMAIL = 827;
	public const int T_SCN_GAUNTLET4_NAME = 828;
	public const int T_SCN_GAUNTLET4_WON = 829;
	public const int T_SCN_GAUNTLET5_DESCRIP = 830;
	public const int T_SCN_GAUNTLET5_EMAIL = 831;
	public const int T_SCN_GAUNTLET5_NAME = 832;
	public const int T_SCN_GAUNTLET5_WON = 833;
	/// <summary>
	/// HOSPITALDASH (579–583) shows how families share number space. Around it lie ROASTEDCHICKEN
	/// 562–566, TRIAGE3 567–571, T_VGF_BREATHALYZER 572–573, CONFLAGRATION 574–578,
	/// T_VGF_FLOWERFRIDGE 584–585, T_VGF_TV 586–587 and MSYUCK 588–592.
	/// </summary>
	public const int T_SCN_HOSPITALDASH_DESCRIP = 580;
	public const int T_SCN_HOSPITALDASH_EMAIL_BODY = 581;
	public const int T_SCN_HOSPITALDASH_LOST = 583;
	public const int T_SCN_HOSPITALDASH_NAME = 579;
	public const int T_SCN_HOSPITALDASH_WON = 582;
	/// <summary>
	/// HOSPLOVE (352–356) is part of one unbroken SCN run from 340 to 371: TRIAGE1, the two shared
	/// email keys, IMPATIENCE, HOSPLOVE, FEEDBEAST, WHACKMANIAC and TRIAGE2. The next value, 372,
	/// is T_UI_EOD_RESULTS.
	/// </summary>
	public const int T_SCN_HOSPLOVE_DESCRIP = 353;
	public const int T_SCN_HOSPLOVE_EMAIL_BODY = 354;
	public const int T_SCN_HOSPLOVE_LOST = 356;
	public const int T_SCN_HOSPLOVE_NAME = 352;
	public const int T_SCN_HOSPLOVE_WON = 355;
	public const int T_SCN_IMPATIENCE_DESCRIP = 348;
	public const int T_SCN_IMPATIENCE_EMAIL_BODY = 349;
	public const int T_SCN_IMPATIENCE_LOST = 351;
	public const int T_SCN_IMPATIENCE_NAME = 347;
	public const int T_SCN_IMPATIENCE_WON = 350;
	/// <summary>
	/// MSYUCK (588–592) ends just before T_UI_CLOSE (593) and the PURCHASE keys (594–597). A sixth
	/// slot added to this block would need a number outside that neighbourhood.
	/// </summary>
	public const int T_SCN_MSYUCK_DESCRIP = 589;
	public const int T_SCN_MSYUCK_EMAIL_BODY = 590;
	public const int T_SCN_MSYUCK_LOST = 592;
	public const int T_SCN_MSYUCK_NAME = 588;
	public const int T_SCN_MSYUCK_WON = 591;
	/// <summary>
	/// ROASTEDCHICKEN takes 562–566 in the usual five-key order. It is listed between MSYUCK and
	/// SPACEDOUT only because of its name; by value it comes right after T_ASGN_NARCOLEPSY_4 (561).
	/// </summary>
	public const int T_SCN_ROASTEDCHICKEN_DESCRIP = 563;
	public const int T_SCN_ROASTEDCHICKEN_EMAIL_BODY = 564;
	public const int T_SCN_ROASTEDCHICKEN_LOST = 566;
	public const int T_SCN_ROASTEDCHICKEN_NAME = 562;
	public const int T_SCN_ROASTEDCHICKEN_WON = 565;
	/// <summary>
	/// SPACEDOUT does not start with NAME: DESCRIP 836, EMAIL 837, NAME 838, WON 839, LOST 840.
	/// Code that takes a block's lowest value as its NAME would pick the DESCRIP key here.
	/// </summary>
	public const int T_SCN_SPACEDOUT_DESCRIP = 836;
	public const int T_SCN_SPACEDOUT_EMAIL = 837;
	public const int T_SCN_SPACEDOUT_LOST = 840;
	public const int T_SCN_SPACEDOUT_NAME = 838;
	public const int T_SCN_SPACEDOUT_WON = 839;
	/// <summary>
	/// The TRIAGE blocks do not share one slot scheme. TRIAGE1 and TRIAGE2 use EMAIL_BODY; TRIAGE3
	/// and TRIAGE4 use EMAIL. TRIAGE3 puts WON (570) before LOST (571), while TRIAGE4 puts LOST
	/// (812) before WON (813). A name built as block plus a fixed suffix will therefore not match
	/// every block. Enum.Parse throws ArgumentException for a name that no member has.
	/// </summary>
	public const int T_SCN_TRIAGE1_DESCRIP = 341;
	public const int T_SCN_TRIAGE1_EMAIL_BODY = 342;
	public const int T_SCN_TRIAGE1_LOST = 344;
	public const int T_SCN_TRIAGE1_NAME = 340;
	public const int T_SCN_TRIAGE1_WON = 343;
	public const int T_SCN_TRIAGE2_DESCRIP = 368;
	public const int T_SCN_TRIAGE2_EMAIL_BODY = 369;
	public const int T_SCN_TRIAGE2_LOST = 371;
	public const int T_SCN_TRIAGE2_NAME = 367;
	public const int T_SCN_TRIAGE2_WON = 370;
	public const int T_SCN_TRIAGE3_DESCRIP = 568;
	public const int T_SCN_TRIAGE3_EMAIL = 569;
	public const int T_SCN_TRIAGE3_LOST = 571;
	public const int T_SCN_TRIAGE3_NAME = 567;
	public const int T_SCN_TRIAGE3_WON = 570;
	public const int T_SCN_TRIAGE4_DESCRIP = 810;
	public const int T_SCN_TRIAGE4_EMAIL = 811;
	public const int T_SCN_TRIAGE4_LOST = 812;
	public const int T_SCN_TRIAGE4_NAME = 809;
	public const int T_SCN_TRIAGE4_WON = 813;
	/// <summary>
	/// TUTORIAL1_n = 440 + n for n from 1 to 18 (_1 = 441, _10 = 450, _18 = 458). The base value
	/// 440 is TUTORIAL1_DESCRIP itself. Its EMAIL_BODY (411) and WON (412) keys sit far below, in
	/// the header run.
	/// </summary>
	public const int T_SCN_TUTORIAL1_1 = 441;
	public const int T_SCN_TUTORIAL1_10 = 450;
	public const int T_SCN_TUTORIAL1_11 = 451;
	public const int T_SCN_TUTORIAL1_12 = 452;
	public const int T_SCN_TUTORIAL1_13 = 453;
	public const int T_SCN_TUTORIAL1_14 = 454;
	public const int T_SCN_TUTORIAL1_15 = 455;
	public const int T_SCN_TUTORIAL1_16 = 456;
	public const int T_SCN_TUTORIAL1_17 = 457;
	public const int T_SCN_TUTORIAL1_18 = 458;
	public const int T_SCN_TUTORIAL1_2 = 442;
	public const int T_SCN_TUTORIAL1_3 = 443;
	public const int T_SCN_TUTORIAL1_4 = 444;
	public const int T_SCN_TUTORIAL1_5 = 445;
	public const int T_SCN_TUTORIAL1_6 = 446;
	public const int T_SCN_TUTORIAL1_7 = 447;
	public const int T_SCN_TUTORIAL1_8 = 448;
	public const int T_SCN_TUTORIAL1_9 = 449;
	/// <summary>
	/// The tutorial header keys fill 411–439 in tutorial order: 1 (411–412), 2 (413–415), 3
	/// (416–418), 4 (419–420), 5 (421–423), 6 (424–426), 7 (427–429), 8 (430–432), 9 (433–436), 10
	/// (437–439). TUTORIAL1_DESCRIP breaks the pattern at 440, just above the run.
	/// </summary>
	public const int T_SCN_TUTORIAL1_DESCRIP = 440;
	public const int T_SCN_TUTORIAL1_EMAIL_BODY = 411;
	public const int T_SCN_TUTORIAL1_WON = 412;
	/// <summary>
	/// TUTORIAL10 has only DESCRIP, EMAIL_BODY and WON (437–439). There are no numbered keys and no
	/// LOST key for it among these constants.
	/// </summary>
	public const int T_SCN_TUTORIAL10_DESCRIP = 437;
	public const int T_SCN_TUTORIAL10_EMAIL_BODY = 438;
	public const int T_SCN_TUTORIAL10_WON = 439;
	/// <summary>
	/// TUTORIAL2_n = 458 + n for n from 1 to 10 (459–468), continuing right after TUTORIAL1_18. Its
	/// header keys run EMAIL_BODY 413, DESCRIP 414, WON 415. That is the reverse of the
	/// DESCRIP-then-EMAIL_BODY order most tutorials use.
	/// </summary>
	public const int T_SCN_TUTORIAL2_1 = 459;
	public const int T_SCN_TUTORIAL2_10 = 468;
	public const int T_SCN_TUTORIAL2_2 = 460;
	public const int T_SCN_TUTORIAL2_3 = 461;
	public const int T_SCN_TUTORIAL2_4 = 462;
	public const int T_SCN_TUTORIAL2_5 = 463;
	public const int T_SCN_TUTORIAL2_6 = 464;
	public const int T_SCN_TUTORIAL2_7 = 465;
	public const int T_SCN_TUTORIAL2_8 = 466;
	public const int T_SCN_TUTORIAL2_9 = 467;
	public const int T_SCN_TUTORIAL2_DESCRIP = 414;
	public const int T_SCN_TUTORIAL2_EMAIL_BODY = 413;
	public const int T_SCN_TUTORIAL2_WON = 415;
	/// <summary>
	/// TUTORIAL3_n for n from 1 to 10 is 468 + n (469–478). The block of twelve numbered keys ends
	/// at 480, and 481 opens TUTORIAL4.
	/// </summary>
	public const int T_SCN_TUTORIAL3_1 = 469;
	public const int T_SCN_TUTORIAL3_10 = 478;
	public const int T_SCN_TUTORIAL3_11 = 480;
	public const int T_SCN_TUTORIAL3_12 = 479;
	public const int T_SCN_TUTORIAL3_2 = 470;
	public const int T_SCN_TUTORIAL3_3 = 471;
	public const int T_SCN_TUTORIAL3_4 = 472;
	public const int T_SCN_TUTORIAL3_5 = 473;
	public const int T_SCN_TUTORIAL3_6 = 474;
	public const int T_SCN_TUTORIAL3_7 = 475;
	public const int T_SCN_TUTORIAL3_8 = 476;
	public const int T_SCN_TUTORIAL3_9 = 477;
	public const int T_SCN_TUTORIAL3_DESCRIP = 416;
	public const int T_SCN_TUTORIAL3_EMAIL_BODY = 417;
	public const int T_SCN_TUTORIAL3_WON = 418;
	/// <summary>
	/// TUTORIAL4_n = 480 + n for n from 1 to 12 (481–492). This tutorial has DESCRIP (419) and WON
	/// (420) but no EMAIL_BODY key.
	/// </summary>
	public const int T_SCN_TUTORIAL4_1 = 481;
	public const int T_SCN_TUTORIAL4_10 = 490;
	public const int T_SCN_TUTORIAL4_11 = 491;
	public const int T_SCN_TUTORIAL4_12 = 492;
	public const int T_SCN_TUTORIAL4_2 = 482;
	public const int T_SCN_TUTORIAL4_3 = 483;
	public const int T_SCN_TUTORIAL4_4 = 484;
	public const int T_SCN_TUTORIAL4_5 = 485;
	public const int T_SCN_TUTORIAL4_6 = 486;
	public const int T_SCN_TUTORIAL4_7 = 487;
	public const int T_SCN_TUTORIAL4_8 = 488;
	public const int T_SCN_TUTORIAL4_9 = 489;
	public const int T_SCN_TUTORIAL4_DESCRIP = 419;
	public const int T_SCN_TUTORIAL4_WON = 420;
	/// <summary>
	/// TUTORIAL5_n = 492 + n for n from 1 to 12 (493–504). Its header keys run DESCRIP 421,
	/// EMAIL_BODY 422, WON 423.
	/// </summary>
	public const int T_SCN_TUTORIAL5_1 = 493;
	public const int T_SCN_TUTORIAL5_10 = 502;
	public const int T_SCN_TUTORIAL5_11 = 503;
	public const int T_SCN_TUTORIAL5_12 = 504;
	public const int T_SCN_TUTORIAL5_2 = 494;
	public const int T_SCN_TUTORIAL5_3 = 495;
	public const int T_SCN_TUTORIAL5_4 = 496;
	public const int T_SCN_TUTORIAL5_5 = 497;
	public const int T_SCN_TUTORIAL5_6 = 498;
	public const int T_SCN_TUTORIAL5_7 = 499;
	public const int T_SCN_TUTORIAL5_8 = 500;
	public const int T_SCN_TUTORIAL5_9 = 501;
	public const int T_SCN_TUTORIAL5_DESCRIP = 421;
	public const int T_SCN_TUTORIAL5_EMAIL_BODY = 422;
	public const int T_SCN_TUTORIAL5_WON = 423;
	/// <summary>
	/// TUTORIAL6_n = 504 + n for n from 1 to 12 (505–516). Its header keys are 424, 425 and 426 in
	/// DESCRIP, EMAIL_BODY, WON order.
	/// </summary>
	public const int T_SCN_TUTORIAL6_1 = 505;
	public const int T_SCN_TUTORIAL6_10 = 514;
	public const int T_SCN_TUTORIAL6_11 = 515;
	public const int T_SCN_TUTORIAL6_12 = 516;
	public const int T_SCN_TUTORIAL6_2 = 506;
	public const int T_SCN_TUTORIAL6_3 = 507;
	public const int T_SCN_TUTORIAL6_4 = 508;
	public const int T_SCN_TUTORIAL6_5 = 509;
	public const int T_SCN_TUTORIAL6_6 = 510;
	public const int T_SCN_TUTORIAL6_7 = 511;
	public const int T_SCN_TUTORIAL6_8 = 512;
	public const int T_SCN_TUTORIAL6_9 = 513;
	public const int T_SCN_TUTORIAL6_DESCRIP = 424;
	public const int T_SCN_TUTORIAL6_EMAIL_BODY = 425;
	public const int T_SCN_TUTORIAL6_WON = 426;
	/// <summary>
	/// TUTORIAL7_n = 516 + n for n from 1 to 13 (517–529). The thirteenth key takes 529, so
	/// TUTORIAL8 starts at 530.
	/// </summary>
	public const int T_SCN_TUTORIAL7_1 = 517;
	public const int T_SCN_TUTORIAL7_10 = 526;
	public const int T_SCN_TUTORIAL7_11 = 527;
	public const int T_SCN_TUTORIAL7_12 = 528;
	public const int T_SCN_TUTORIAL7_13 = 529;
	public const int T_SCN_TUTORIAL7_2 = 518;
	public const int T_SCN_TUTORIAL7_3 = 519;
	public const int T_SCN_TUTORIAL7_4 = 520;
	public const int T_SCN_TUTORIAL7_5 = 521;
	public const int T_SCN_TUTORIAL7_6 = 522;
	public const int T_SCN_TUTORIAL7_7 = 523;
	public const int T_SCN_TUTORIAL7_8 = 524;
	public const int T_SCN_TUTORIAL7_9 = 525;
	public const int T_SCN_TUTORIAL7_DESCRIP = 427;
	public const int T_SCN_TUTORIAL7_EMAIL_BODY = 428;
	public const int T_SCN_TUTORIAL7_WON = 429;
	/// <summary>
	/// TUTORIAL8_n = 529 + n for n from 1 to 21 (530–550). The numbered keys of tutorials 1 to 8
	/// fill 441–550 with no gap. 440 is below them and T_ASGN_POISONED_4 (551) above. A key added
	/// to any tutorial's numbered list therefore needs a value from outside this run.
	/// </summary>
	public const int T_SCN_TUTORIAL8_1 = 530;
	public const int T_SCN_TUTORIAL8_10 = 539;
	public const int T_SCN_TUTORIAL8_11 = 540;
	public const int T_SCN_TUTORIAL8_12 = 541;
	public const int T_SCN_TUTORIAL8_13 = 542;
	public const int T_SCN_TUTORIAL8_14 = 543;
	public const int T_SCN_TUTORIAL8_15 = 544;
	public const int T_SCN_TUTORIAL8_16 = 545;
	public const int T_SCN_TUTORIAL8_17 = 546;
	public const int T_SCN_TUTORIAL8_18 = 547;
	public const int T_SCN_TUTORIAL8_19 = 548;
	public const int T_SCN_TUTORIAL8_2 = 531;
	public const int T_SCN_TUTORIAL8_20 = 549;
	public const int T_SCN_TUTORIAL8_21 = 550;
	public const int T_SCN_TUTORIAL8_3 = 532;
	public const int T_SCN_TUTORIAL8_4 = 533;
	public const int T_SCN_TUTORIAL8_5 = 534;
	public const int T_SCN_TUTORIAL8_6 = 535;
	public const int T_SCN_TUTORIAL8_7 = 536;
	public const int T_SCN_TUTORIAL8_8 = 537;
	public const int T_SCN_TUTORIAL8_9 = 538;
	public const int T_SCN_TUTORIAL8_DESCRIP = 430;
	public const int T_SCN_TUTORIAL8_EMAIL_BODY = 431;
	public const int T_SCN_TUTORIAL8_WON = 432;
	/// <summary>
	/// TUTORIAL9 is the only tutorial here with a LOST key (436). It has no numbered keys. Its
	/// slots are DESCRIP 433, EMAIL_BODY 434, WON 435, LOST 436.
	/// </summary>
	public const int T_SCN_TUTORIAL9_DESCRIP = 433;
	public const int T_SCN_TUTORIAL9_EMAIL_BODY = 434;
	public const int T_SCN_TUTORIAL9_LOST = 436;
	public const int T_SCN_TUTORIAL9_WON = 435;
	/// <summary>
	/// WHACKMANIAC (362–366) follows the usual NAME, DESCRIP, EMAIL_BODY, WON, LOST order. It sits
	/// between FEEDBEAST (357–361) and TRIAGE2 (367–371).
	/// </summary>
	public const int T_SCN_WHACKMANIAC_DESCRIP = 363;
	public const int T_SCN_WHACKMANIAC_EMAIL_BODY = 364;
	public const int T_SCN_WHACKMANIAC_LOST = 366;
	public const int T_SCN_WHACKMANIAC_NAME = 362;
	public const int T_SCN_WHACKMANIAC_WON = 365;
	/// <summary>
	/// SPLAT keys fill 843–855 without a gap. 843 is BONUS_XP and 855 is SUPERCLEAN. ADRENALIZED is
	/// apart at 892, between T_UI_ASKTOBUYMUFFINSANDUNLOCKHOSP (891) and
	/// T_VGF_STAR_CONVERSION_TITLE (893).
	/// </summary>
	public const int T_SPLAT_ADRENALIZED = 892;
	public const int T_SPLAT_AMAZING = 851;
	public const int T_SPLAT_BONUS_XP = 843;
	public const int T_SPLAT_CONTAGION = 852;
	public const int T_SPLAT_ECSTACIC = 850;
	public const int T_SPLAT_FIRE = 854;
	public const int T_SPLAT_OUTBREAK = 853;
	public const int T_SPLAT_OUTSTANDING = 849;
	public const int T_SPLAT_PATIENT_CARDIAC = 845;
	public const int T_SPLAT_PATIENT_DIED = 844;
	public const int T_SPLAT_PERFECT = 847;
	public const int T_SPLAT_RUN = 846;
	public const int T_SPLAT_SAVED = 848;
	public const int T_SPLAT_SUPERCLEAN = 855;
	/// <summary>
	/// The TALK_D keys with two-letter middle tags fill 216–254 with no gap: CU 216–226, HL
	/// 227–238, DC 239–246, DEAD 247–254. The next value, 255, is T_VGF_TITLE_RESIDENT_NAME. Adding
	/// a key to any of these tags means leaving this run.
	/// </summary>
	public const int T_TALK_D_CU_CHACHING = 222;
	public const int T_TALK_D_CU_DOOMED = 221;
	public const int T_TALK_D_CU_EXLAMATION = 224;
	public const int T_TALK_D_CU_HMMM = 217;
	public const int T_TALK_D_CU_INTERESTING = 219;
	public const int T_TALK_D_CU_INTHEMONEY = 223;
	public const int T_TALK_D_CU_NOTGOOD = 216;
	public const int T_TALK_D_CU_QUESTIONS = 225;
	public const int T_TALK_D_CU_SEENSOONER = 220;
	public const int T_TALK_D_CU_SUSPICIOUS = 218;
	public const int T_TALK_D_CU_YOULOOKOK = 226;
	/// <summary>
	/// DC keys take 239–246, starting with WHEW (239) and THATWASCLOSE (240). The alphabetical
	/// listing starts instead with COMEBACKSOON (241).
	/// </summary>
	public const int T_TALK_D_DC_COMEBACKSOON = 241;
	public const int T_TALK_D_DC_CONGRATS = 243;
	public const int T_TALK_D_DC_RICH = 245;
	public const int T_TALK_D_DC_SEEYOUSOON = 244;
	public const int T_TALK_D_DC_STRONGER = 246;
	public const int T_TALK_D_DC_THATWASCLOSE = 240;
	public const int T_TALK_D_DC_WHEW = 239;
	public const int T_TALK_D_DC_WHOAREYOU = 242;
	/// <summary>
	/// DEAD keys take 247–254, from BETTERLUCK (247) to SCORE (254). SCORE is the last of the
	/// TALK_D run that begins at 216.
	/// </summary>
	public const int T_TALK_D_DEAD_BETTERLUCK = 247;
	public const int T_TALK_D_DEAD_BETTERTOMORROW = 252;
	public const int T_TALK_D_DEAD_FRACK = 250;
	public const int T_TALK_D_DEAD_LEARNME = 251;
	public const int T_TALK_D_DEAD_ONEFORME = 253;
	public const int T_TALK_D_DEAD_OOPS = 248;
	public const int T_TALK_D_DEAD_OWNED = 249;
	public const int T_TALK_D_DEAD_SCORE = 254;
	/// <summary>
	/// The unnumbered DELIVERBABY (728) acts as number 1, and DELIVERBABY2 to 5 follow as 727 + n
	/// (729–732). This run sits inside the MOMMY keys: T_TALK_P_MOMMY_BREATH is 727, and
	/// T_TALK_P_MOMMY_MEDPLACED is 733.
	/// </summary>
	public const int T_TALK_D_DELIVERBABY = 728;
	public const int T_TALK_D_DELIVERBABY2 = 729;
	public const int T_TALK_D_DELIVERBABY3 = 730;
	public const int T_TALK_D_DELIVERBABY4 = 731;
	public const int T_TALK_D_DELIVERBABY5 = 732;
	/// <summary>
	/// HL keys take 227–238. HEREUGO (227) is the lowest and YOURDIAGNOSIS (238) the highest,
	/// though alphabetical listing puts CONSTIPATED (233) first.
	/// </summary>
	public const int T_TALK_D_HL_CONSTIPATED = 233;
	public const int T_TALK_D_HL_COSTYOU = 236;
	public const int T_TALK_D_HL_DAYOFF = 235;
	public const int T_TALK_D_HL_DONOR = 234;
	public const int T_TALK_D_HL_GOODLUCK = 230;
	public const int T_TALK_D_HL_HEREUGO = 227;
	public const int T_TALK_D_HL_IAMCONSTIPATED = 237;
	public const int T_TALK_D_HL_LETMEKNOW = 228;
	public const int T_TALK_D_HL_NOAGAIN = 232;
	public const int T_TALK_D_HL_NOHURT = 229;
	public const int T_TALK_D_HL_TIMETOLIVE = 231;
	public const int T_TALK_D_HL_YOURDIAGNOSIS = 238;
	public const int T_TALK_P_ACNE_CHECKEDON = 155;
	public const int T_TALK_P_ACNE_GIVENCURE = 157;
	public const int T_TALK_P_AHHH = 151;
	/// <summary>
	/// ASTHMA uses PLACED (164) where other groups use MEDPLACED or MEDSPLACED. Its order from 163
	/// is CHECKEDON, PLACED, GIVENCURE, HEALED, DYING, DEATH, GIFT. There is no ADMIT key for this
	/// group.
	/// </summary>
	public const int T_TALK_P_ASTHMA_BREATH = 129;
	public const int T_TALK_P_ASTHMA_CHECKEDON = 163;
	public const int T_TALK_P_ASTHMA_DEATH = 168;
	public const int T_TALK_P_ASTHMA_DYING = 167;
	public const int T_TALK_P_ASTHMA_GIFT = 169;
	public const int T_TALK_P_ASTHMA_GIVENCURE = 165;
	public const int T_TALK_P_ASTHMA_HEALED = 166;
	public const int T_TALK_P_ASTHMA_PLACED = 164;
	public const int T_TALK_P_BASE = 123;
	public const int T_TALK_P_BATHROOM = 111;
	public const int T_TALK_P_BILL = 115;
	public const int T_TALK_P_BLEEDING = 119;
	/// <summary>
	/// BLIND has only ADMIT (170) and GIVENCURE (172). BURNED follows at 173–175 with ADMIT,
	/// CHECKEDON and GIVENCURE.
	/// </summary>
	public const int T_TALK_P_BLIND_ADMIT = 170;
	public const int T_TALK_P_BLIND_GIVENCURE = 172;
	public const int T_TALK_P_BROKENBODY = 676;
	public const int T_TALK_P_BURNED_ADMIT = 173;
	public const int T_TALK_P_BURNED_CHECKEDON = 174;
	public const int T_TALK_P_BURNED_GIVENCURE = 175;
	/// <summary>
	/// CENSORED fills 292–298 in the order ADMIT, CHECKEDON, MEDPLACED, GIVENCURE, HEALED, DYING,
	/// DEATH. That is the EGOMANIAC order without a GIFT slot. The next value, 299, is
	/// T_ASGN_HEADACHE_4.
	/// </summary>
	public const int T_TALK_P_CENSORED_ADMIT = 292;
	public const int T_TALK_P_CENSORED_CHECKEDON = 293;
	public const int T_TALK_P_CENSORED_DEATH = 298;
	public const int T_TALK_P_CENSORED_DYING = 297;
	public const int T_TALK_P_CENSORED_GIVENCURE = 295;
	public const int T_TALK_P_CENSORED_HEALED = 296;
	public const int T_TALK_P_CENSORED_MEDPLACED = 294;
	public const int T_TALK_P_CERTIFIED = 110;
	/// <summary>
	/// CHICKENPOX (269–276) uses MEDSPLACED for the slot EGOMANIAC calls MEDPLACED, at the same
	/// offset (+2 from ADMIT). CHRONICSMOKER (277–283) moves MEDPLACED to 281, after GIVENCURE 279
	/// and HEALED 280. So the same slot name sits at different offsets in different groups.
	/// </summary>
	public const int T_TALK_P_CHICKENPOX_ADMIT = 269;
	public const int T_TALK_P_CHICKENPOX_CHECKEDON = 270;
	public const int T_TALK_P_CHICKENPOX_DEATH = 275;
	public const int T_TALK_P_CHICKENPOX_DYING = 274;
	public const int T_TALK_P_CHICKENPOX_GIFT = 276;
	public const int T_TALK_P_CHICKENPOX_GIVENCURE = 272;
	public const int T_TALK_P_CHICKENPOX_HEALED = 273;
	public const int T_TALK_P_CHICKENPOX_MEDSPLACED = 271;
	public const int T_TALK_P_CHRONICSMOKER_ADMIT = 277;
	public const int T_TALK_P_CHRONICSMOKER_CHECKEDON = 278;
	public const int T_TALK_P_CHRONICSMOKER_DEATH = 283;
	public const int T_TALK_P_CHRONICSMOKER_DYING = 282;
	public const int T_TALK_P_CHRONICSMOKER_GIVENCURE = 279;
	public const int T_TALK_P_CHRONICSMOKER_HEALED = 280;
	public const int T_TALK_P_CHRONICSMOKER_MEDPLACED = 281;
	/// <summary>
	/// The COLLEGE keys fill 158–162 in the order MUFFLED, 1AND10, TOUCHDOWN, 4AND20, SACKED. The
	/// digits in 1AND10 and 4AND20 are part of the names, not indexes.
	/// </summary>
	public const int T_TALK_P_COLLEGE_1AND10 = 159;
	public const int T_TALK_P_COLLEGE_4AND20 = 161;
	public const int T_TALK_P_COLLEGE_MUFFLED = 158;
	public const int T_TALK_P_COLLEGE_SACKED = 162;
	public const int T_TALK_P_COLLEGE_TOUCHDOWN = 160;
	public const int T_TALK_P_CONJGAL = 117;
	public const int T_TALK_P_COST = 141;
	/// <summary>
	/// CRAZYGUY, POISONED and SINGER share one eight-slot shape starting at base 632, 640 and 648:
	/// GIFT +0, DYING +1, ADMIT +2, CHECKEDON +3, DEATH +4, GIVENCURE +5, HEALED +6, MEDPLACED +7.
	/// For example, SINGER_HEALED = 648 + 6 = 654. This differs from the EGOMANIAC shape, so an
	/// offset table must be chosen per group.
	/// </summary>
	public const int T_TALK_P_CRAZYGUY_ADMIT = 634;
	public const int T_TALK_P_CRAZYGUY_CHECKEDON = 635;
	public const int T_TALK_P_CRAZYGUY_DEATH = 636;
	public const int T_TALK_P_CRAZYGUY_DYING = 633;
	public const int T_TALK_P_CRAZYGUY_GIFT = 632;
	public const int T_TALK_P_CRAZYGUY_GIVENCURE = 637;
	public const int T_TALK_P_CRAZYGUY_HEALED = 638;
	public const int T_TALK_P_CRAZYGUY_MEDPLACED = 639;
	public const int T_TALK_P_DENTIST = 132;
	public const int T_TALK_P_DIE = 106;
	/// <summary>
	/// EGOMANIAC (177–184) uses ADMIT +0, CHECKEDON +1, MEDPLACED +2, GIVENCURE +3, HEALED +4,
	/// DYING +5, DEATH +6, GIFT +7. TV (191–198) follows the same offsets. So does CHICKENPOX from
	/// 269, with MEDSPLACED in the +2 slot. For example, TV_DEATH = 191 + 6 = 197.
	/// </summary>
	public const int T_TALK_P_EGOMANIAC_ADMIT = 177;
	public const int T_TALK_P_EGOMANIAC_CHECKEDON = 178;
	public const int T_TALK_P_EGOMANIAC_DEATH = 183;
	public const int T_TALK_P_EGOMANIAC_DYING = 182;
	public const int T_TALK_P_EGOMANIAC_GIFT = 184;
	public const int T_TALK_P_EGOMANIAC_GIVENCURE = 180;
	public const int T_TALK_P_EGOMANIAC_HEALED = 181;
	public const int T_TALK_P_EGOMANIAC_MEDPLACED = 179;
	public const int T_TALK_P_FEELBETTER = 147;
	/// <summary>
	/// FLU fills 882–889 in yet another order: GIFT 882, ADMIT 883, CHECKEDON 884, DEATH 885,
	/// GIVENCURE 886, HEALED 887, MEDPLACED 888, DYING 889. Neither eight-slot offset table above
	/// fits it.
	/// </summary>
	public const int T_TALK_P_FLU_ADMIT = 883;
	public const int T_TALK_P_FLU_CHECKEDON = 884;
	public const int T_TALK_P_FLU_DEATH = 885;
	public const int T_TALK_P_FLU_DYING = 889;
	public const int T_TALK_P_FLU_GIFT = 882;
	public const int T_TALK_P_FLU_GIVENCURE = 886;
	public const int T_TALK_P_FLU_HEALED = 887;
	public const int T_TALK_P_FLU_MEDPLACED = 888;
	public const int T_TALK_P_FORTELL = 127;
	public const int T_TALK_P_GOODBYEWORLD = 113;
	/// <summary>
	/// GOSSIPn = 133 + n for n from 1 to 6 (134–139). The value just below, 133, is UMM, and
	/// SMOKING follows at 140.
	/// </summary>
	public const int T_TALK_P_GOSSIP1 = 134;
	public const int T_TALK_P_GOSSIP2 = 135;
	public const int T_TALK_P_GOSSIP3 = 136;
	public const int T_TALK_P_GOSSIP4 = 137;
	public const int T_TALK_P_GOSSIP5 = 138;
	public const int T_TALK_P_GOSSIP6 = 139;
	public const int T_TALK_P_GRANDMA = 130;
	public const int T_TALK_P_HAPPYJUICE = 125;
	public const int T_TALK_P_HEADACHE_LEAKAGE = 153;
	public const int T_TALK_P_HELLO = 112;
	public const int T_TALK_P_HELP = 102;
	public const int T_TALK_P_HOME = 148;
	/// <summary>
	/// HUMPTY fills 685–690 with no DYING or GIFT slot. Its placement slot is spelled MEDSPLACED
	/// (687).
	/// </summary>
	public const int T_TALK_P_HUMPTY_ADMIT = 685;
	public const int T_TALK_P_HUMPTY_CHECKEDON = 686;
	public const int T_TALK_P_HUMPTY_DEATH = 690;
	public const int T_TALK_P_HUMPTY_GIVENCURE = 688;
	public const int T_TALK_P_HUMPTY_HEALED = 689;
	public const int T_TALK_P_HUMPTY_MEDSPLACED = 687;
	public const int T_TALK_P_HUNGRY = 104;
	/// <summary>
	/// The HUNGRY group takes 677–684 and ends with GIFTGIVEN (684), not GIFT. The unsuffixed
	/// T_TALK_P_HUNGRY is a separate key at 104, far from the group. BROKENBODY at 676 sits right
	/// below the group.
	/// </summary>
	public const int T_TALK_P_HUNGRY_ADMIT = 677;
	public const int T_TALK_P_HUNGRY_CHECKEDON = 678;
	public const int T_TALK_P_HUNGRY_DEATH = 683;
	public const int T_TALK_P_HUNGRY_DYING = 682;
	public const int T_TALK_P_HUNGRY_GIFTGIVEN = 684;
	public const int T_TALK_P_HUNGRY_GIVENCURE = 680;
	public const int T_TALK_P_HUNGRY_HEALED = 681;
	public const int T_TALK_P_HUNGRY_MEDSPLACED = 679;
	public const int T_TALK_P_HURRY = 144;
	public const int T_TALK_P_INSOMINA_HEALED = 118;
	/// <summary>
	/// INSOMNIA fills 185–190: ADMIT, CHECKEDON, GIVENCURE, DYING, DEATH, GIFT. The group has no
	/// MEDPLACED slot, so GIVENCURE is at +2 here, not +3 as in EGOMANIAC.
	/// </summary>
	public const int T_TALK_P_INSOMNIA_ADMIT = 185;
	public const int T_TALK_P_INSOMNIA_CHECKEDON = 186;
	public const int T_TALK_P_INSOMNIA_DEATH = 189;
	public const int T_TALK_P_INSOMNIA_DYING = 188;
	public const int T_TALK_P_INSOMNIA_GIFT = 190;
	public const int T_TALK_P_INSOMNIA_GIVENCURE = 187;
	public const int T_TALK_P_INSURANCE = 116;
	public const int T_TALK_P_LEAKY = 142;
	public const int T_TALK_P_LEGS = 128;
	public const int T_TALK_P_LIGHT = 131;
	public const int T_TALK_P_LIVE = 120;
	/// <summary>
	/// MOMMY runs ADMIT 722, GIFT 723, CHECKEDON 724, GIVENCURE 725, HEALED 726, BREATH 727. Its
	/// MEDPLACED key is at 733, after the DELIVERBABY run 728–732.
	/// </summary>
	public const int T_TALK_P_MOMMY_ADMIT = 722;
	public const int T_TALK_P_MOMMY_BREATH = 727;
	public const int T_TALK_P_MOMMY_CHECKEDON = 724;
	public const int T_TALK_P_MOMMY_GIFT = 723;
	public const int T_TALK_P_MOMMY_GIVENCURE = 725;
	public const int T_TALK_P_MOMMY_HEALED = 726;
	public const int T_TALK_P_MOMMY_MEDPLACED = 733;
	/// <summary>
	/// NARCOLEPSY fills 615–623. Its three gift keys follow the DELIVERBABY pattern: the unnumbered
	/// GIFT (621) counts as 1, and GIFT2 and GIFT3 are 620 + n. The next value, 624, opens the
	/// TOURETTE run.
	/// </summary>
	public const int T_TALK_P_NARCOLEPSY_ADMIT = 615;
	public const int T_TALK_P_NARCOLEPSY_CHECKEDON = 616;
	public const int T_TALK_P_NARCOLEPSY_DEATH = 617;
	public const int T_TALK_P_NARCOLEPSY_GIFT = 621;
	public const int T_TALK_P_NARCOLEPSY_GIFT2 = 622;
	public const int T_TALK_P_NARCOLEPSY_GIFT3 = 623;
	public const int T_TALK_P_NARCOLEPSY_GIVENCURE = 618;
	public const int T_TALK_P_NARCOLEPSY_HEALED = 619;
	public const int T_TALK_P_NARCOLEPSY_MEDPLACED = 620;
	public const int T_TALK_P_NICE = 126;
	public const int T_TALK_P_NOFEELGOOD = 121;
	public const int T_TALK_P_NORMAL = 124;
	public const int T_TALK_P_NOTGOOD = 150;
	public const int T_TALK_P_NOTMYDOCTOR = 176;
	public const int T_TALK_P_OHNO = 105;
	public const int T_TALK_P_OUCH = 103;
	public const int T_TALK_P_OUT = 152;
	public const int T_TALK_P_OUTOFHERE = 114;
	public const int T_TALK_P_POISONED_ADMIT = 642;
	public const int T_TALK_P_POISONED_CHECKEDON = 643;
	public const int T_TALK_P_POISONED_DEATH = 644;
	public const int T_TALK_P_POISONED_DYING = 641;
	public const int T_TALK_P_POISONED_GIFT = 640;
	public const int T_TALK_P_POISONED_GIVENCURE = 645;
	public const int T_TALK_P_POISONED_HEALED = 646;
	public const int T_TALK_P_POISONED_MEDPLACED = 647;
	/// <summary>
	/// PREGNANT (199–204) has no DYING or DEATH slot. It runs ADMIT, CHECKEDON, MEDPLACED,
	/// GIVENCURE, HEALED, GIFT.
	/// </summary>
	public const int T_TALK_P_PREGNANT_ADMIT = 199;
	public const int T_TALK_P_PREGNANT_CHECKEDON = 200;
	public const int T_TALK_P_PREGNANT_GIFT = 204;
	public const int T_TALK_P_PREGNANT_GIVENCURE = 202;
	public const int T_TALK_P_PREGNANT_HEALED = 203;
	public const int T_TALK_P_PREGNANT_MEDPLACED = 201;
	/// <summary>
	/// SCHIZOn = 655 + n for n from 1 to 3 (656–658). ADMIT 659, HEALED 660 and DEATH 661 follow.
	/// Alphabetical order lists the suffixed names first, although their values are higher than
	/// those of SCHIZO1 to 3.
	/// </summary>
	public const int T_TALK_P_SCHIZO_ADMIT = 659;
	public const int T_TALK_P_SCHIZO_DEATH = 661;
	public const int T_TALK_P_SCHIZO_HEALED = 660;
	public const int T_TALK_P_SCHIZO1 = 656;
	public const int T_TALK_P_SCHIZO2 = 657;
	public const int T_TALK_P_SCHIZO3 = 658;
	public const int T_TALK_P_SEENYOU = 145;
	public const int T_TALK_P_SINGER_ADMIT = 650;
	public const int T_TALK_P_SINGER_CHECKEDON = 651;
	public const int T_TALK_P_SINGER_DEATH = 652;
	public const int T_TALK_P_SINGER_DYING = 649;
	public const int T_TALK_P_SINGER_GIFT = 648;
	public const int T_TALK_P_SINGER_GIVENCURE = 653;
	public const int T_TALK_P_SINGER_HEALED = 654;
	public const int T_TALK_P_SINGER_MEDPLACED = 655;
	public const int T_TALK_P_SMOKING = 140;
	public const int T_TALK_P_SUING = 107;
	/// <summary>
	/// SUNBURN (377–384) puts DEATH (382) before DYING (383). Most groups with both slots have them
	/// the other way round. The next value, 385, is T_WM_WELCOME_1_TITLE.
	/// </summary>
	public const int T_TALK_P_SUNBURN_ADMIT = 377;
	public const int T_TALK_P_SUNBURN_CHECKEDON = 378;
	public const int T_TALK_P_SUNBURN_DEATH = 382;
	public const int T_TALK_P_SUNBURN_DYING = 383;
	public const int T_TALK_P_SUNBURN_GIFT = 384;
	public const int T_TALK_P_SUNBURN_GIVENCURE = 380;
	public const int T_TALK_P_SUNBURN_HEALED = 381;
	public const int T_TALK_P_SUNBURN_MEDPLACED = 379;
	public const int T_TALK_P_SWEETSASSY = 122;
	/// <summary>
	/// TEMPERTANTRUM_n = 665 + n for n from 1 to 8 (666–673). It sits between T_VGF_PU_XP20_DESCRIP
	/// (665) and T_VGF_MACHINE_XRAY_NAME (674).
	/// </summary>
	public const int T_TALK_P_TEMPERTANTRUM_1 = 666;
	public const int T_TALK_P_TEMPERTANTRUM_2 = 667;
	public const int T_TALK_P_TEMPERTANTRUM_3 = 668;
	public const int T_TALK_P_TEMPERTANTRUM_4 = 669;
	public const int T_TALK_P_TEMPERTANTRUM_5 = 670;
	public const int T_TALK_P_TEMPERTANTRUM_6 = 671;
	public const int T_TALK_P_TEMPERTANTRUM_7 = 672;
	public const int T_TALK_P_TEMPERTANTRUM_8 = 673;
	public const int T_TALK_P_THANKS = 109;
	public const int T_TALK_P_THATDOESIT = 154;
	public const int T_TALK_P_TOOKLONG = 156;
	/// <summary>
	/// TOURETTEn = 623 + n for n from 1 to 8 (624–631). It fills the gap between NARCOLEPSY_GIFT3
	/// (623) and CRAZYGUY_GIFT (632).
	/// </summary>
	public const int T_TALK_P_TOURETTE1 = 624;
	public const int T_TALK_P_TOURETTE2 = 625;
	public const int T_TALK_P_TOURETTE3 = 626;
	public const int T_TALK_P_TOURETTE4 = 627;
	public const int T_TALK_P_TOURETTE5 = 628;
	public const int T_TALK_P_TOURETTE6 = 629;
	public const int T_TALK_P_TOURETTE7 = 630;
	public const int T_TALK_P_TOURETTE8 = 631;
	public const int T_TALK_P_TV_ADMIT = 191;
	public const int T_TALK_P_TV_CHECKEDON = 192;
	public const int T_TALK_P_TV_DEATH = 197;
	public const int T_TALK_P_TV_DYING = 196;
	public const int T_TALK_P_TV_GIFT = 198;
	public const int T_TALK_P_TV_GIVENCURE = 194;
	public const int T_TALK_P_TV_HEALED = 195;
	public const int T_TALK_P_TV_MEDPLACED = 193;
	/// <summary>
	/// UGLY takes 205–209 plus DEATH at 211. ULCER follows at 212–215 with only ADMIT, CHECKEDON,
	/// MEDPLACED and GIVENCURE. The next value, 216, starts the TALK_D run.
	/// </summary>
	public const int T_TALK_P_UGLY_ADMIT = 205;
	public const int T_TALK_P_UGLY_CHECKEDON = 206;
	public const int T_TALK_P_UGLY_DEATH = 211;
	public const int T_TALK_P_UGLY_GIVENCURE = 208;
	public const int T_TALK_P_UGLY_HEALED = 209;
	public const int T_TALK_P_UGLY_MEDPLACED = 207;
	public const int T_TALK_P_ULCER_ADMIT = 212;
	public const int T_TALK_P_ULCER_CHECKEDON = 213;
	public const int T_TALK_P_ULCER_GIVENCURE = 215;
	public const int T_TALK_P_ULCER_MEDPLACED = 214;
	public const int T_TALK_P_UMM = 133;
	public const int T_TALK_P_WOOZY = 143;
	public const int T_TALK_P_WORSE = 149;
	public const int T_TALK_P_YOUASLEEP = 146;
	public const int T_TALK_P_YUMMY = 108;
	/// <summary>
	/// The ANALYTICS keys are listed in reverse of their values. Values go ON 773, OFF 774,
	/// BUTTON_ENABLE 775, BUTTON_DISABLE 776, and T_UI_EXPORT_DESCRIP follows at 777.
	/// </summary>
	public const int T_UI_ANALYTICS_BUTTON_DISABLE = 776;
	public const int T_UI_ANALYTICS_BUTTON_ENABLE = 775;
	public const int T_UI_ANALYTICS_OFF = 774;
	public const int T_UI_ANALYTICS_ON = 773;
	/// <summary>
	/// ASKTOUNLOCKHOSP (890) and ASKTOBUYMUFFINSANDUNLOCKHOSP (891) are adjacent by value. They sit
	/// right after T_TALK_P_FLU_DYING (889).
	/// </summary>
	public const int T_UI_ASKTOBUYMUFFINSANDUNLOCKHOSP = 891;
	public const int T_UI_ASKTOUNLOCKHOSP = 890;
	/// <summary>
	/// CHALLENGE (336) heads a four-key run: WIN 337, LOST 338, TIE 339. It sits between
	/// T_VGF_NEWSRACK_DESCRIP (335) and T_SCN_TRIAGE1_NAME (340). The UI_STAT challenge keys at
	/// 761–764 are separate.
	/// </summary>
	public const int T_UI_CHALLENGE = 336;
	public const int T_UI_CHALLENGE_RESULT_LOST = 338;
	public const int T_UI_CHALLENGE_RESULT_TIE = 339;
	public const int T_UI_CHALLENGE_RESULT_WIN = 337;
	public const int T_UI_CLOSE = 593;
	/// <summary>
	/// CONTINUE (392) sits inside the WM_WELCOME run, between WELCOME_3_BUTTON (391) and
	/// WELCOME_4_TITLE (393). CLOSE (593) is far away, just before the PURCHASE keys.
	/// </summary>
	public const int T_UI_CONTINUE = 392;
	/// <summary>
	/// The end-of-day keys run RESULTS 372, NODISCHARGE 373, RESULT 374. YOUWON (375) and YOULOST
	/// (376) follow directly, and 377 starts T_TALK_P_SUNBURN.
	/// </summary>
	public const int T_UI_EOD_NODISCHARGE = 373;
	public const int T_UI_EOD_RESULT = 374;
	public const int T_UI_EOD_RESULTS = 372;
	public const int T_UI_EXIT_HOSPITAL_CONFIRM = 719;
	public const int T_UI_EXPORT_DESCRIP = 777;
	public const int T_UI_FREE_MUFFINS = 333;
	/// <summary>
	/// NETWORK_REQUIRED (600) and NOT_LATEST_VERSION (601) are adjacent, while
	/// NETWORKREQUIRED_TO_DOWNLOAD is at 842. The PURCHASE keys fill 594–597 in the order
	/// SUCCESSFUL, FAILED, CANCELLED, IN_PROGRESS.
	/// </summary>
	public const int T_UI_NETWORK_REQUIRED = 600;
	public const int T_UI_NETWORKREQUIRED_TO_DOWNLOAD = 842;
	public const int T_UI_NOT_LATEST_VERSION = 601;
	public const int T_UI_PURCHASE_CANCELLED = 596;
	public const int T_UI_PURCHASE_FAILED = 595;
	public const int T_UI_PURCHASE_IN_PROGRESS = 597;
	public const int T_UI_PURCHASE_SUCCESSFUL = 594;
	/// <summary>
	/// RATE_TITLE (800) and RATE_MSG (801) are followed by the ROOM keys 802–808: SPLENDID,
	/// PSYCHIATRIC, INTENSIVECARE, MATERNITY, SURGICAL, AUTOPSY, QUARANTINE. The value 809 belongs
	/// to T_SCN_TRIAGE4_NAME.
	/// </summary>
	public const int T_UI_RATE_MSG = 801;
	public const int T_UI_RATE_TITLE = 800;
	public const int T_UI_ROOM_AUTOPSY = 807;
	public const int T_UI_ROOM_INTENSIVECARE = 804;
	public const int T_UI_ROOM_MATERNITY = 805;
	public const int T_UI_ROOM_PSYCHIATRIC = 803;
	public const int T_UI_ROOM_QUARANTINE = 808;
	public const int T_UI_ROOM_SPLENDID = 802;
	public const int T_UI_ROOM_SURGICAL = 806;
	/// <summary>
	/// UI_STAT keys fill 736–772 without a gap. Some pairs sit side by side by value:
	/// MUFFINS_EARNED/SPENT 766/767 and COINS_EARNED/SPENT 768/769. The STARS keys go BRONZE 754,
	/// SILVER 755, GOLD 756, RAINBOW 757, but alphabetical listing shows BRONZE, GOLD, RAINBOW,
	/// SILVER.
	/// </summary>
	public const int T_UI_STAT_CHALLENGES_ATTEMPTED = 761;
	public const int T_UI_STAT_CHALLENGES_LOST = 763;
	public const int T_UI_STAT_CHALLENGES_TIED = 764;
	public const int T_UI_STAT_CHALLENGES_WON = 762;
	public const int T_UI_STAT_CHECKUPTOOLS = 745;
	public const int T_UI_STAT_COINS_EARNED = 768;
	public const int T_UI_STAT_COINS_SPENT = 769;
	public const int T_UI_STAT_CURETOOLS = 746;
	public const int T_UI_STAT_DIAGNOSISTOOLS = 747;
	public const int T_UI_STAT_DOCOFFICE_HIGHSCORE = 750;
	public const int T_UI_STAT_FRIENDS = 770;
	public const int T_UI_STAT_FRIENDS_DIED = 771;
	public const int T_UI_STAT_GAMEDAYS = 740;
	public const int T_UI_STAT_GRAVEYARD_VISITS = 772;
	public const int T_UI_STAT_LOCALCLINIC_HIGHSCORE = 751;
	/// <summary>
	/// The five HIGHSCORE keys fill 749–753 in the order MEDSCHOOL, DOCOFFICE, LOCALCLINIC, METRO,
	/// RESEARCH. They sit directly below the STARS keys at 754.
	/// </summary>
	public const int T_UI_STAT_MEDSCHOOL_HIGHSCORE = 749;
	public const int T_UI_STAT_METRO_HIGHSCORE = 752;
	public const int T_UI_STAT_MUFFINS_EARNED = 766;
	public const int T_UI_STAT_MUFFINS_SPENT = 767;
	public const int T_UI_STAT_MUMMIES = 741;
	public const int T_UI_STAT_MUMMIES_KILLED = 742;
	public const int T_UI_STAT_PATIENTS_CURED = 736;
	public const int T_UI_STAT_PATIENTS_DIED = 738;
	public const int T_UI_STAT_POWERUPS = 748;
	public const int T_UI_STAT_RESEARCH_HIGHSCORE = 753;
	public const int T_UI_STAT_SCENARIOS_ATTEMPTED = 758;
	public const int T_UI_STAT_SCENARIOS_LOST = 760;
	public const int T_UI_STAT_SCENARIOS_WON = 759;
	public const int T_UI_STAT_SINK_VISITS = 765;
	public const int T_UI_STAT_STARS_BRONZE = 754;
	public const int T_UI_STAT_STARS_GOLD = 756;
	public const int T_UI_STAT_STARS_RAINBOW = 757;
	public const int T_UI_STAT_STARS_SILVER = 755;
	public const int T_UI_STAT_VIP_CURED = 737;
	public const int T_UI_STAT_VIPS_DIED = 739;
	public const int T_UI_STAT_ZOMBIES = 743;
	public const int T_UI_STAT_ZOMBIES_KILLED = 744;
	public const int T_UI_YOULOST = 376;
	public const int T_UI_YOUWON = 375;
	/// <summary>
	/// VGF keys fill 2–101 completely, and 2 is the smallest value in the file. In most pairs NAME
	/// is one less than DESCRIP: MUFFIN_PACK1 is 2/3, PU_OTOSCOPE 54/55. VGF keys also appear in
	/// many places above 101, mixed in with other families.
	/// </summary>
	public const int T_VGF_ANESTHESIA_DESCRIP = 721;
	public const int T_VGF_ANESTHESIA_NAME = 720;
	/// <summary>
	/// AVATAR keys fill 90–101 in six NAME/DESCRIP pairs: DQET10, DQETPERM, DQETPERMUP, then the
	/// NQET versions of the same three. DRSHACK is apart at 790/791.
	/// </summary>
	public const int T_VGF_AVATAR_DQET10_DESCRIP = 91;
	public const int T_VGF_AVATAR_DQET10_NAME = 90;
	public const int T_VGF_AVATAR_DQETPERM_DESCRIP = 93;
	public const int T_VGF_AVATAR_DQETPERM_NAME = 92;
	public const int T_VGF_AVATAR_DQETPERMUP_DESCRIP = 95;
	public const int T_VGF_AVATAR_DQETPERMUP_NAME = 94;
	public const int T_VGF_AVATAR_DRSHACK_DESCRIP = 791;
	public const int T_VGF_AVATAR_DRSHACK_NAME = 790;
	public const int T_VGF_AVATAR_NQET10_DESCRIP = 97;
	public const int T_VGF_AVATAR_NQET10_NAME = 96;
	public const int T_VGF_AVATAR_NQETPERM_DESCRIP = 99;
	public const int T_VGF_AVATAR_NQETPERM_NAME = 98;
	public const int T_VGF_AVATAR_NQETPERMUP_DESCRIP = 101;
	public const int T_VGF_AVATAR_NQETPERMUP_NAME = 100;
	public const int T_VGF_BREATHALYZER_DESCRIP = 573;
	public const int T_VGF_BREATHALYZER_NAME = 572;
	/// <summary>
	/// Several location groups have three keys in a row: NAME, DESCRIP, DESCRIP_WORLD. These are
	/// DOCOFFICE 12–14, LOCALCLINIC 15–17, METROHOSPITAL 18–20 and RESEARCHCENTER 21–23. GRAVEYARD
	/// (24/25), PRIVATEPRACTICE (26/27) and QUICKIMED (28/29) have a NAME and one world
	/// description. For PRIVATEPRACTICE that key is named WORLD_DESCRIP rather than DESCRIP_WORLD.
	/// </summary>
	public const int T_VGF_DOCOFFICE_DESCRIP = 13;
	public const int T_VGF_DOCOFFICE_DESCRIP_WORLD = 14;
	public const int T_VGF_DOCOFFICE_NAME = 12;
	public const int T_VGF_FLOWERFRIDGE_DESCRIP = 585;
	public const int T_VGF_FLOWERFRIDGE_NAME = 584;
	/// <summary>
	/// FURNITURE pairs fall into three places: BED, CHAIR and KEY at 38–43; CHAIRVIP at 598/599;
	/// AQUARIUM, FENCE, PLANT and TABLE at 788–797. The AVATAR_DRSHACK pair (790/791) sits inside
	/// that last run.
	/// </summary>
	public const int T_VGF_FURNITURE_AQUARIUM_DESCRIP = 789;
	public const int T_VGF_FURNITURE_AQUARIUM_NAME = 788;
	public const int T_VGF_FURNITURE_BED_DESCRIP = 39;
	public const int T_VGF_FURNITURE_BED_NAME = 38;
	public const int T_VGF_FURNITURE_CHAIR_DESCRIP = 41;
	public const int T_VGF_FURNITURE_CHAIR_NAME = 40;
	public const int T_VGF_FURNITURE_CHAIRVIP_DESCRIP = 599;
	public const int T_VGF_FURNITURE_CHAIRVIP_NAME = 598;
	public const int T_VGF_FURNITURE_FENCE_DESCRIP = 793;
	public const int T_VGF_FURNITURE_FENCE_NAME = 792;
	public const int T_VGF_FURNITURE_KEY_DESCRIP = 43;
	public const int T_VGF_FURNITURE_KEY_NAME = 42;
	public const int T_VGF_FURNITURE_PLANT_DESCRIP = 795;
	public const int T_VGF_FURNITURE_PLANT_NAME = 794;
	public const int T_VGF_FURNITURE_TABLE_DESCRIP = 797;
	public const int T_VGF_FURNITURE_TABLE_NAME = 796;
	/// <summary>
	/// GAMETABLE (780/781) starts a run of NAME/DESCRIP pairs: MACHINE_MRI 782/783, MACHINE_HOLO
	/// 784/785, MACHINES_BEDBUBBLE 786/787. HOLO's description key ends in DESCRIPT rather than
	/// DESCRIP.
	/// </summary>
	public const int T_VGF_GAMETABLE_DESCRIP = 781;
	public const int T_VGF_GAMETABLE_NAME = 780;
	/// <summary>
	/// GIFTBOX values go MYSTERYMEAT 30/31, MACNCHEESE 32/33, CHOCOLATE 34/35, FRUITCAKE 36/37.
	/// Alphabetical listing reverses most of that and shows CHOCOLATE first.
	/// </summary>
	public const int T_VGF_GIFTBOX_CHOCOLATE_DESCRIP = 35;
	public const int T_VGF_GIFTBOX_CHOCOLATE_NAME = 34;
	public const int T_VGF_GIFTBOX_FRUITCAKE_DESCRIP = 37;
	public const int T_VGF_GIFTBOX_FRUITCAKE_NAME = 36;
	public const int T_VGF_GIFTBOX_MACNCHEESE_DESCRIP = 33;
	public const int T_VGF_GIFTBOX_MACNCHEESE_NAME = 32;
	public const int T_VGF_GIFTBOX_MYSTERYMEAT_DESCRIP = 31;
	public const int T_VGF_GIFTBOX_MYSTERYMEAT_NAME = 30;
	public const int T_VGF_GRAVEYARD_DESCRIP_WORLD = 25;
	public const int T_VGF_GRAVEYARD_NAME = 24;
	public const int T_VGF_LOCALCLINIC_DESCRIP = 16;
	public const int T_VGF_LOCALCLINIC_DESCRIP_WORLD = 17;
	public const int T_VGF_LOCALCLINIC_NAME = 15;
	/// <summary>
	/// MACHINE_BREATHING (778) has no _NAME suffix, although its partner at 779 is
	/// MACHINE_BREATHING_DESCRIP. Code that looks up the name by appending _NAME to a stem would
	/// not find this key.
	/// </summary>
	public const int T_VGF_MACHINE_BREATHING = 778;
	public const int T_VGF_MACHINE_BREATHING_DESCRIP = 779;
	/// <summary>
	/// MACHINE_DEFIBRILLATOR_NAME (734) and its description key at 735 sit between
	/// T_TALK_P_MOMMY_MEDPLACED (733) and the first UI_STAT key (736). The description key is
	/// listed further down under T_VGF_MACHING_, where its name sorts.
	/// </summary>
	public const int T_VGF_MACHINE_DEFIBRILLATOR_NAME = 734;
	public const int T_VGF_MACHINE_FIREHYDRANT_DESCRIP = 53;
	public const int T_VGF_MACHINE_FIREHYDRANT_NAME = 52;
	public const int T_VGF_MACHINE_FOODOMATIC_DESCRIP = 45;
	public const int T_VGF_MACHINE_FOODOMATIC_NAME = 44;
	/// <summary>
	/// HEALING pairs follow NAME = 895 + 2k and DESCRIP = 896 + 2k for k from 1 to 4. For k = 1
	/// that gives 897/898, and for k = 4 it gives 903/904. HEALING4_DESCRIP (904) is the largest
	/// value in the file.
	/// </summary>
	public const int T_VGF_MACHINE_HEALING1_DESCRIP = 898;
	public const int T_VGF_MACHINE_HEALING1_NAME = 897;
	public const int T_VGF_MACHINE_HEALING2_DESCRIP = 900;
	public const int T_VGF_MACHINE_HEALING2_NAME = 899;
	public const int T_VGF_MACHINE_HEALING3_DESCRIP = 902;
	public const int T_VGF_MACHINE_HEALING3_NAME = 901;
	public const int T_VGF_MACHINE_HEALING4_DESCRIP = 904;
	public const int T_VGF_MACHINE_HEALING4_NAME = 903;
	/// <summary>
	/// HEARTMON_DESCRIP is 799. Its name key, 798, appears near the end of the MACHINE entries as
	/// T_VGF_MACHING_HEARTMON_NAME, because that name sorts after MACHINES_.
	/// </summary>
	public const int T_VGF_MACHINE_HEARTMON_DESCRIP = 799;
	public const int T_VGF_MACHINE_HOLO_DESCRIPT = 785;
	public const int T_VGF_MACHINE_HOLO_NAME = 784;
	public const int T_VGF_MACHINE_IV_DESCRIP = 51;
	public const int T_VGF_MACHINE_IV_NAME = 50;
	/// <summary>
	/// LOBOTOMIZER (323/324) is part of a pair run 321–330: ROBOT_WR 321/322, LOBOTOMIZER,
	/// MACHINE_VACUUM 325/326, ROBOT_NURSE 327/328, MACHINE_SHOCK 329/330. MUFFINS_FREE (331/332),
	/// T_UI_FREE_MUFFINS (333) and NEWSRACK (334/335) continue it.
	/// </summary>
	public const int T_VGF_MACHINE_LOBOTOMIZER_DESCRIP = 324;
	public const int T_VGF_MACHINE_LOBOTOMIZER_NAME = 323;
	public const int T_VGF_MACHINE_MRI_DESCRIP = 783;
	public const int T_VGF_MACHINE_MRI_NAME = 782;
	public const int T_VGF_MACHINE_SHOCK_DESCRIP = 330;
	public const int T_VGF_MACHINE_SHOCK_NAME = 329;
	public const int T_VGF_MACHINE_SONOGRAM_DESCRIP = 49;
	public const int T_VGF_MACHINE_SONOGRAM_NAME = 48;
	public const int T_VGF_MACHINE_URINATOR_DESCRIP = 47;
	public const int T_VGF_MACHINE_URINATOR_NAME = 46;
	public const int T_VGF_MACHINE_VACUUM_DESCRIP = 326;
	public const int T_VGF_MACHINE_VACUUM_NAME = 325;
	/// <summary>
	/// MACHINE_XRAY is 674/675. It sits between TEMPERTANTRUM_8 (673) and T_TALK_P_BROKENBODY
	/// (676).
	/// </summary>
	public const int T_VGF_MACHINE_XRAY_DESCRIP = 675;
	public const int T_VGF_MACHINE_XRAY_NAME = 674;
	public const int T_VGF_MACHINES_BEDBUBBLE_DESCRIP = 787;
	public const int T_VGF_MACHINES_BEDBUBBLE_NAME = 786;
	public const int T_VGF_MACHING_DEFIBRILLATOR_DESCRIP = 735;
	public const int T_VGF_MACHING_HEARTMON_NAME = 798;
	/// <summary>
	/// MEDICALSCHOOL reverses the usual pair order: DESCRIP_WORLD is 10 and NAME is 11. Code that
	/// assumes NAME + 1 is the description key would land on T_VGF_DOCOFFICE_NAME (12).
	/// </summary>
	public const int T_VGF_MEDICALSCHOOL_DESCRIP_WORLD = 10;
	public const int T_VGF_MEDICALSCHOOL_NAME = 11;
	public const int T_VGF_METROHOSPITAL_DESCRIP = 19;
	public const int T_VGF_METROHOSPITAL_DESCRIP_WORLD = 20;
	public const int T_VGF_METROHOSPITAL_NAME = 18;
	/// <summary>
	/// MUFFIN_PACKk for k from 1 to 4 uses NAME = 2k and DESCRIP = 2k + 1 (PACK4 is 8/9). PACK5
	/// does not follow that formula; it sits at 895/896, next to the HEALING keys.
	/// </summary>
	public const int T_VGF_MUFFIN_PACK1_DESCRIP = 3;
	public const int T_VGF_MUFFIN_PACK1_NAME = 2;
	public const int T_VGF_MUFFIN_PACK2_DESCRIP = 5;
	public const int T_VGF_MUFFIN_PACK2_NAME = 4;
	public const int T_VGF_MUFFIN_PACK3_DESCRIP = 7;
	public const int T_VGF_MUFFIN_PACK3_NAME = 6;
	public const int T_VGF_MUFFIN_PACK4_DESCRIP = 9;
	public const int T_VGF_MUFFIN_PACK4_NAME = 8;
	public const int T_VGF_MUFFIN_PACK5_DESCRIP = 896;
	public const int T_VGF_MUFFIN_PACK5_NAME = 895;
	public const int T_VGF_MUFFINS_FREE_DESCRIP = 332;
	public const int T_VGF_MUFFINS_FREE_NAME = 331;
	public const int T_VGF_NEWSRACK_DESCRIP = 335;
	public const int T_VGF_NEWSRACK_NAME = 334;
	public const int T_VGF_PRIVATEPRACTICE_NAME = 26;
	public const int T_VGF_PRIVATEPRACTICE_WORLD_DESCRIP = 27;
	/// <summary>
	/// Most PU pairs fill 54–85. CHECKUP, COINS, CURE and XP10 sit at 284–291. XP15 and XP20
	/// interleave instead of pairing: the names are 662 and 663, the descriptions 664 and 665. So
	/// XP15_NAME + 1 is XP20_NAME, not XP15_DESCRIP.
	/// </summary>
	public const int T_VGF_PU_BANDAGE_DESCRIP = 67;
	public const int T_VGF_PU_BANDAGE_NAME = 66;
	public const int T_VGF_PU_CHECKUP_DESCRIP = 289;
	public const int T_VGF_PU_CHECKUP_NAME = 288;
	public const int T_VGF_PU_COINS_DESCRIP = 287;
	public const int T_VGF_PU_COINS_NAME = 286;
	public const int T_VGF_PU_CURE_DESCRIP = 291;
	public const int T_VGF_PU_CURE_NAME = 290;
	public const int T_VGF_PU_FACEMASK_DESCRIP = 85;
	public const int T_VGF_PU_FACEMASK_NAME = 84;
	public const int T_VGF_PU_GLOVES_DESCRIP = 81;
	public const int T_VGF_PU_GLOVES_NAME = 80;
	public const int T_VGF_PU_HAMMER_DESCRIP = 59;
	public const int T_VGF_PU_HAMMER_NAME = 58;
	public const int T_VGF_PU_OTOSCOPE_DESCRIP = 55;
	public const int T_VGF_PU_OTOSCOPE_NAME = 54;
	public const int T_VGF_PU_PDA_DESCRIP = 83;
	public const int T_VGF_PU_PDA_NAME = 82;
	public const int T_VGF_PU_PROBE_DESCRIP = 63;
	public const int T_VGF_PU_PROBE_NAME = 62;
	public const int T_VGF_PU_SAW_DESCRIP = 71;
	public const int T_VGF_PU_SAW_NAME = 70;
	public const int T_VGF_PU_SCALPEL_DESCRIP = 73;
	public const int T_VGF_PU_SCALPEL_NAME = 72;
	public const int T_VGF_PU_SCISSORS_DESCRIP = 65;
	public const int T_VGF_PU_SCISSORS_NAME = 64;
	public const int T_VGF_PU_SHOES_DESCRIP = 75;
	public const int T_VGF_PU_SHOES_NAME = 74;
	public const int T_VGF_PU_SOAP_DESCRIP = 77;
	public const int T_VGF_PU_SOAP_NAME = 76;
	public const int T_VGF_PU_SPHYMETER_DESCRIP = 57;
	public const int T_VGF_PU_SPHYMETER_NAME = 56;
	public const int T_VGF_PU_TAPE_DESCRIP = 69;
	public const int T_VGF_PU_TAPE_NAME = 68;
	public const int T_VGF_PU_THERMOMETER_DESCRIP = 61;
	public const int T_VGF_PU_THERMOMETER_NAME = 60;
	public const int T_VGF_PU_WHIP_DESCRIP = 79;
	public const int T_VGF_PU_WHIP_NAME = 78;
	public const int T_VGF_PU_XP10_DESCRIP = 285;
	public const int T_VGF_PU_XP10_NAME = 284;
	public const int T_VGF_PU_XP15_DESCRIP = 664;
	public const int T_VGF_PU_XP15_NAME = 662;
	public const int T_VGF_PU_XP20_DESCRIP = 665;
	public const int T_VGF_PU_XP20_NAME = 663;
	/// <summary>
	/// QUICKIMED is 28/29, the last of the location keys in the 12–29 run. GIFTBOX_MYSTERYMEAT
	/// begins at 30.
	/// </summary>
	public const int T_VGF_QUICKIMED_DESCRIP_WORLD = 29;
	public const int T_VGF_QUICKIMED_NAME = 28;
	public const int T_VGF_RESEARCHCENTER_DESCRIP = 22;
	public const int T_VGF_RESEARCHCENTER_DESCRIP_WORLD = 23;
	public const int T_VGF_RESEARCHCENTER_NAME = 21;
	/// <summary>
	/// The two ROBOT pairs are not adjacent. ROBOT_WR_10MIN is 321/322 and ROBOT_NURSE_10MIN is
	/// 327/328, with LOBOTOMIZER and VACUUM between them.
	/// </summary>
	public const int T_VGF_ROBOT_NURSE_10MIN_DESCRIP = 328;
	public const int T_VGF_ROBOT_NURSE_10MIN_NAME = 327;
	public const int T_VGF_ROBOT_WR_10MIN_DESCRIP = 322;
	public const int T_VGF_ROBOT_WR_10MIN_NAME = 321;
	/// <summary>
	/// STAR_CONVERSION pairs TITLE (893) with DESCRIP (894) instead of NAME with DESCRIP. The value
	/// before it, 892, is T_SPLAT_ADRENALIZED, and MUFFIN_PACK5_NAME follows at 895.
	/// </summary>
	public const int T_VGF_STAR_CONVERSION_DESCRIP = 894;
	public const int T_VGF_STAR_CONVERSION_TITLE = 893;
	/// <summary>
	/// TITLE pairs sit in five runs: INTERN and FPOLIT at 86–89; RESIDENT to HOTELMANAGER at
	/// 255–268; INTENSIVIST to AUTOPSIEST at 605–614; HENHUNTER to CLEANINGLADY at 691–718;
	/// MASTERCHEF at 834/835. Within each run, NAME is one below DESCRIP.
	/// </summary>
	public const int T_VGF_TITLE_ARTIST_DESCRIP = 714;
	public const int T_VGF_TITLE_ARTIST_NAME = 713;
	public const int T_VGF_TITLE_AUTOPSIEST_DESCRIP = 614;
	public const int T_VGF_TITLE_AUTOPSIEST_NAME = 613;
	public const int T_VGF_TITLE_BABYSITTER_DESCRIP = 704;
	public const int T_VGF_TITLE_BABYSITTER_NAME = 703;
	public const int T_VGF_TITLE_CLEANINGLADY_DESCRIP = 718;
	public const int T_VGF_TITLE_CLEANINGLADY_NAME = 717;
	public const int T_VGF_TITLE_COSMOLOGIST_DESCRIP = 698;
	public const int T_VGF_TITLE_COSMOLOGIST_NAME = 697;
	public const int T_VGF_TITLE_DOCTOR1_DESCRIP = 264;
	public const int T_VGF_TITLE_DOCTOR1_NAME = 263;
	public const int T_VGF_TITLE_ELITIST_DESCRIP = 706;
	public const int T_VGF_TITLE_ELITIST_NAME = 705;
	public const int T_VGF_TITLE_FOOTBALLCOACH_DESCRIP = 702;
	public const int T_VGF_TITLE_FOOTBALLCOACH_NAME = 701;
	public const int T_VGF_TITLE_FPOLIT_DESCRIP = 89;
	public const int T_VGF_TITLE_FPOLIT_NAME = 88;
	public const int T_VGF_TITLE_HENHUNTER_DESCRIP = 692;
	public const int T_VGF_TITLE_HENHUNTER_NAME = 691;
	public const int T_VGF_TITLE_HOBBYIST_DESCRIP = 708;
	public const int T_VGF_TITLE_HOBBYIST_NAME = 707;
	public const int T_VGF_TITLE_HOTELMANAGER_DESCRIP = 268;
	public const int T_VGF_TITLE_HOTELMANAGER_NAME = 267;
	public const int T_VGF_TITLE_INTENSIVIST_DESCRIP = 606;
	public const int T_VGF_TITLE_INTENSIVIST_NAME = 605;
	public const int T_VGF_TITLE_INTERN_DESCRIP = 87;
	public const int T_VGF_TITLE_INTERN_NAME = 86;
	public const int T_VGF_TITLE_LUMBERJACK_DESCRIP = 710;
	public const int T_VGF_TITLE_LUMBERJACK_NAME = 709;
	/// <summary>
	/// MASTERCHEF (834/835) falls between T_SCN_GAUNTLET5_WON (833) and T_SCN_SPACEDOUT_DESCRIP
	/// (836).
	/// </summary>
	public const int T_VGF_TITLE_MASTERCHEF_DESCRIP = 835;
	public const int T_VGF_TITLE_MASTERCHEF_NAME = 834;
	public const int T_VGF_TITLE_METAPHYSICIAN_DESCRIP = 694;
	public const int T_VGF_TITLE_METAPHYSICIAN_NAME = 693;
	public const int T_VGF_TITLE_NERD_DESCRIP = 716;
	public const int T_VGF_TITLE_NERD_NAME = 715;
	public const int T_VGF_TITLE_OBSTETRICIAN_DESCRIP = 612;
	public const int T_VGF_TITLE_OBSTETRICIAN_NAME = 611;
	public const int T_VGF_TITLE_PSYCHOLOGIST_DESCRIP = 266;
	public const int T_VGF_TITLE_PSYCHOLOGIST_NAME = 265;
	public const int T_VGF_TITLE_PYROTECHNICIAN_DESCRIP = 696;
	public const int T_VGF_TITLE_PYROTECHNICIAN_NAME = 695;
	public const int T_VGF_TITLE_QUARANTINE_DESCRIP = 608;
	public const int T_VGF_TITLE_QUARANTINE_NAME = 607;
	public const int T_VGF_TITLE_RESEARCHER_DESCRIP = 260;
	public const int T_VGF_TITLE_RESEARCHER_NAME = 259;
	public const int T_VGF_TITLE_RESIDENT_DESCRIP = 256;
	public const int T_VGF_TITLE_RESIDENT_NAME = 255;
	public const int T_VGF_TITLE_SPECIALIST_DESCRIP = 258;
	public const int T_VGF_TITLE_SPECIALIST_NAME = 257;
	public const int T_VGF_TITLE_SURGEON_DESCRIP = 610;
	public const int T_VGF_TITLE_SURGEON_NAME = 609;
	public const int T_VGF_TITLE_SURGEONGENERAL_DESCRIP = 262;
	public const int T_VGF_TITLE_SURGEONGENERAL_NAME = 261;
	public const int T_VGF_TITLE_TALENTSCOUT_DESCRIP = 712;
	public const int T_VGF_TITLE_TALENTSCOUT_NAME = 711;
	public const int T_VGF_TITLE_XENOARCHAEOLOGIST_DESCRIP = 700;
	public const int T_VGF_TITLE_XENOARCHAEOLOGIST_NAME = 699;
	/// <summary>
	/// TV is 586/587. It sits between FLOWERFRIDGE (584/585) and the MSYUCK block (588–592).
	/// </summary>
	public const int T_VGF_TV_DESCRIP = 587;
	public const int T_VGF_TV_NAME = 586;
	/// <summary>
	/// WELCOME_n titles and descriptions come in pairs, with TITLE below DESCRIP. For n from 1 to
	/// 3, TITLE = 383 + 2n. WELCOME_3_BUTTON (391) and T_UI_CONTINUE (392) then push later pairs up
	/// by two: for n from 4 to 12, TITLE = 385 + 2n. For example, WELCOME_10_TITLE = 385 + 20 =
	/// 405, and WELCOME_12_DESCRIP = 410.
	/// </summary>
	public const int T_WM_WELCOME_1_DESCRIP = 386;
	public const int T_WM_WELCOME_1_TITLE = 385;
	public const int T_WM_WELCOME_10_DESCRIP = 406;
	public const int T_WM_WELCOME_10_TITLE = 405;
	public const int T_WM_WELCOME_11_DESCRIP = 408;
	public const int T_WM_WELCOME_11_TITLE = 407;
	public const int T_WM_WELCOME_12_DESCRIP = 410;
	public const int T_WM_WELCOME_12_TITLE = 409;
	public const int T_WM_WELCOME_2_DESCRIP = 388;
	public const int T_WM_WELCOME_2_TITLE = 387;
	/// <summary>
	/// WELCOME_3 is the only numbered welcome entry with a BUTTON key (391), next to its TITLE 389
	/// and DESCRIP 390.
	/// </summary>
	public const int T_WM_WELCOME_3_BUTTON = 391;
	public const int T_WM_WELCOME_3_DESCRIP = 390;
	public const int T_WM_WELCOME_3_TITLE = 389;
	public const int T_WM_WELCOME_4_DESCRIP = 394;
	public const int T_WM_WELCOME_4_TITLE = 393;
	public const int T_WM_WELCOME_5_DESCRIP = 396;
	public const int T_WM_WELCOME_5_TITLE = 395;
	public const int T_WM_WELCOME_6_DESCRIP = 398;
	public const int T_WM_WELCOME_6_TITLE = 397;
	public const int T_WM_WELCOME_7_DESCRIP = 400;
	public const int T_WM_WELCOME_7_TITLE = 399;
	public const int T_WM_WELCOME_8_DESCRIP = 402;
	public const int T_WM_WELCOME_8_TITLE = 401;
	public const int T_WM_WELCOME_9_DESCRIP = 404;
	public const int T_WM_WELCOME_9_TITLE = 403;
	/// <summary>
	/// The DONE keys run TITLE 602, DESCRIP 603, BUTTON 604, the reverse of their listed order.
	/// They sit right after T_UI_NOT_LATEST_VERSION (601) and before T_VGF_TITLE_INTENSIVIST_NAME
	/// (605).
	/// </summary>
	public const int T_WM_WELCOME_DONE_BUTTON = 604;
	public const int T_WM_WELCOME_DONE_DESCRIP = 603;
	public const int T_WM_WELCOME_DONE_TITLE = 602;

	/// <summary>
	/// Repeats the constants as an int-backed enum, so callers can use a typed value, switch on it
	/// by name, or print a member name. Converting between the two forms needs an explicit cast:
	/// (int)Text.T_SPLAT_RUN is 846, the same as T_SPLAT_RUN above. No member has the value 0, so
	/// default(Text) is unnamed and its ToString gives "0". Any added key has to go into both lists
	/// with the same number, or the cast between them will not match.
	/// </summary>
	public enum Text {
		/// <summary>
		/// Enum.GetValues and Enum.GetNames return members sorted by value, not in this declaration
		/// order. The first member they yield is T_VGF_MUFFIN_PACK1_NAME (2), not the T_ASGN_ACNE_4
		/// written here.
		/// </summary>
		T_ASGN_ACNE_4 = 302,
		T_ASGN_ACNEHEADACHE_6 = 303,
		T_ASGN_ASHTHMA_4 = 305,
		T_ASGN_BLIND_4 = 304,
		T_ASGN_BURNED_4 = 555,
		T_ASGN_CENSORED_4 = 554,
		T_ASGN_CHICKENPOX_4 = 552,
		T_ASGN_CHRONICSMOKER_4 = 553,
		T_ASGN_COLLEGESTUDENT_4 = 301,
		T_ASGN_CRAZYGUY_4 = 556,
		T_ASGN_ECSTATIC_1_T1 = 316,
		T_ASGN_ECSTATIC_2_T2 = 317,
		T_ASGN_ECSTATIC_2_T3 = 318,
		T_ASGN_ECSTATIC_3_T4 = 319,
		T_ASGN_ECSTATIC_3_T5 = 320,
		T_ASGN_EGOMANIAC_4 = 309,
		T_ASGN_HEADACHE_4 = 299,
		T_ASGN_HEADACHE_DISCHARGE_3 = 300,
		T_ASGN_INSOMNIA_4 = 307,
		T_ASGN_NARCOLEPSY_4 = 561,
		T_ASGN_PATIENTS_3_T1 = 311,
		T_ASGN_PATIENTS_3_T2 = 312,
		T_ASGN_PATIENTS_3_T3 = 313,
		T_ASGN_PATIENTS_3_T4 = 314,
		T_ASGN_PATIENTS_3_T5 = 315,
		T_ASGN_POISONED_4 = 551,
		T_ASGN_PREGNANT_4 = 308,
		T_ASGN_SCHIZOPHRENIA_4 = 560,
		T_ASGN_SINGER_4 = 558,
		T_ASGN_SUNBURN_4 = 559,
		T_ASGN_TOURETTE_4 = 557,
		T_ASGN_UGLY_4 = 306,
		T_ASGN_ULCER_4 = 310,
		T_SAY_DOC_GRAVEYARD_1 = 856,
		T_SAY_DOC_GRAVEYARD_10 = 865,
		T_SAY_DOC_GRAVEYARD_11 = 866,
		T_SAY_DOC_GRAVEYARD_12 = 867,
		T_SAY_DOC_GRAVEYARD_13 = 868,
		T_SAY_DOC_GRAVEYARD_14 = 869,
		T_SAY_DOC_GRAVEYARD_15 = 870,
		T_SAY_DOC_GRAVEYARD_16 = 871,
		T_SAY_DOC_GRAVEYARD_17 = 872,
		T_SAY_DOC_GRAVEYARD_18 = 873,
		T_SAY_DOC_GRAVEYARD_19 = 874,
		T_SAY_DOC_GRAVEYARD_2 = 857,
		T_SAY_DOC_GRAVEYARD_20 = 875,
		T_SAY_DOC_GRAVEYARD_21 = 876,
		T_SAY_DOC_GRAVEYARD_22 = 877,
		T_SAY_DOC_GRAVEYARD_23 = 878,
		T_SAY_DOC_GRAVEYARD_24 = 879,
		T_SAY_DOC_GRAVEYARD_25 = 880,
		T_SAY_DOC_GRAVEYARD_3 = 858,
		T_SAY_DOC_GRAVEYARD_4 = 859,
		T_SAY_DOC_GRAVEYARD_5 = 860,
		T_SAY_DOC_GRAVEYARD_6 = 861,
		T_SAY_DOC_GRAVEYARD_7 = 862,
		T_SAY_DOC_GRAVEYARD_8 = 863,
		T_SAY_DOC_GRAVEYARD_9 = 864,
		T_SAY_NURSE_EMPTRYTRASH = 881,
		T_SAY_NURSE_NEEDCHAIRSBEDS = 841,
		T_SCN_CONFLAGRATION_DESCRIP = 575,
		T_SCN_CONFLAGRATION_EMAIL_BODY = 576,
		T_SCN_CONFLAGRATION_LOST = 578,
		T_SCN_CONFLAGRATION_NAME = 574,
		T_SCN_CONFLAGRATION_WON = 577,
		T_SCN_EMAIL_FROM = 345,
		T_SCN_EMAIL_SUBJECT = 346,
		T_SCN_FEEDBEAST_DESCRIP = 358,
		T_SCN_FEEDBEAST_EMAIL_BODY = 359,
		T_SCN_FEEDBEAST_LOST = 361,
		T_SCN_FEEDBEAST_NAME = 357,
		T_SCN_FEEDBEAST_WON = 360,
		T_SCN_GAUNTLET1_DESCRIP = 816,
		T_SCN_GAUNTLET1_EMAIL = 815,
		T_SCN_GAUNTLET1_NAME = 814,
		T_SCN_GAUNTLET1_WON = 817,
		T_SCN_GAUNTLET2_DESCRIP = 818,
		T_SCN_GAUNTLET2_EMAIL = 819,
		T_SCN_GAUNTLET2_NAME = 820,
		T_SCN_GAUNTLET2_WON = 821,
		T_SCN_GAUNTLET3_DESCRIP = 822,
		T_SCN_GAUNTLET3_EMAIL = 823,
		T_SCN_GAUNTLET3_NAME = 824,
		T_SCN_GAUNTLET3_WON = 825,
		T_SCN_GAUNTLET4_DESCRIP = 826,
		T_SCN_GAUNTLET4_EMAIL = 827,
		T_SCN_GAUNTLET4_NAME = 828,
		T_SCN_GAUNTLET4_WON = 829,
		T_SCN_GAUNTLET5_DESCRIP = 830,
		T_SCN_GAUNTLET5_EMAIL = 831,
		T_SCN_GAUNTLET5_NAME = 832,
		T_SCN_GAUNTLET5_WON = 833,
		T_SCN_HOSPITALDASH_DESCRIP = 580,
		T_SCN_HOSPITALDASH_EMAIL_BODY = 581,
		T_SCN_HOSPITALDASH_LOST = 583,
		T_SCN_HOSPITALDASH_NAME = 579,
		T_SCN_HOSPITALDASH_WON = 582,
		T_SCN_HOSPLOVE_DESCRIP = 353,
		T_SCN_HOSPLOVE_EMAIL_BODY = 354,
		T_SCN_HOSPLOVE_LOST = 356,
		T_SCN_HOSPLOVE_NAME = 352,
		T_SCN_HOSPLOVE_WON = 355,
		T_SCN_IMPATIENCE_DESCRIP = 348,
		T_SCN_IMPATIENCE_EMAIL_BODY = 349,
		T_SCN_IMPATIENCE_LOST = 351,
		T_SCN_IMPATIENCE_NAME = 347,
		T_SCN_IMPATIENCE_WON = 350,
		T_SCN_MSYUCK_DESCRIP = 589,
		T_SCN_MSYUCK_EMAIL_BODY = 590,
		T_SCN_MSYUCK_LOST = 592,
		T_SCN_MSYUCK_NAME = 588,
		T_SCN_MSYUCK_WON = 591,
		T_SCN_ROASTEDCHICKEN_DESCRIP = 563,
		T_SCN_ROASTEDCHICKEN_EMAIL_BODY = 564,
		T_SCN_ROASTEDCHICKEN_LOST = 566,
		T_SCN_ROASTEDCHICKEN_NAME = 562,
		T_SCN_ROASTEDCHICKEN_WON = 565,
		T_SCN_SPACEDOUT_DESCRIP = 836,
		T_SCN_SPACEDOUT_EMAIL = 837,
		T_SCN_SPACEDOUT_LOST = 840,
		T_SCN_SPACEDOUT_NAME = 838,
		T_SCN_SPACEDOUT_WON = 839,
		T_SCN_TRIAGE1_DESCRIP = 341,
		T_SCN_TRIAGE1_EMAIL_BODY = 342,
		T_SCN_TRIAGE1_LOST = 344,
		T_SCN_TRIAGE1_NAME = 340,
		T_SCN_TRIAGE1_WON = 343,
		T_SCN_TRIAGE2_DESCRIP = 368,
		T_SCN_TRIAGE2_EMAIL_BODY = 369,
		T_SCN_TRIAGE2_LOST = 371,
		T_SCN_TRIAGE2_NAME = 367,
		T_SCN_TRIAGE2_WON = 370,
		T_SCN_TRIAGE3_DESCRIP = 568,
		T_SCN_TRIAGE3_EMAIL = 569,
		T_SCN_TRIAGE3_LOST = 571,
		T_SCN_TRIAGE3_NAME = 567,
		T_SCN_TRIAGE3_WON = 570,
		T_SCN_TRIAGE4_DESCRIP = 810,
		T_SCN_TRIAGE4_EMAIL = 811,
		T_SCN_TRIAGE4_LOST = 812,
		T_SCN_TRIAGE4_NAME = 809,
		T_SCN_TRIAGE4_WON = 813,
		/// <summary>
		/// Casting 440 + n to Text gives T_SCN_TUTORIAL1_n for n from 1 to 18. A cast never fails,
		/// though: (Text)459 gives T_SCN_TUTORIAL2_1, and a number no member holds gives an unnamed
		/// value. Enum.IsDefined can check a computed number before it is used.
		/// </summary>
		T_SCN_TUTORIAL1_1 = 441,
		T_SCN_TUTORIAL1_10 = 450,
		T_SCN_TUTORIAL1_11 = 451,
		T_SCN_TUTORIAL1_12 = 452,
		T_SCN_TUTORIAL1_13 = 453,
		T_SCN_TUTORIAL1_14 = 454,
		T_SCN_TUTORIAL1_15 = 455,
		T_SCN_TUTORIAL1_16 = 456,
		T_SCN_TUTORIAL1_17 = 457,
		T_SCN_TUTORIAL1_18 = 458,
		T_SCN_TUTORIAL1_2 = 442,
		T_SCN_TUTORIAL1_3 = 443,
		T_SCN_TUTORIAL1_4 = 444,
		T_SCN_TUTORIAL1_5 = 445,
		T_SCN_TUTORIAL1_6 = 446,
		T_SCN_TUTORIAL1_7 = 447,
		T_SCN_TUTORIAL1_8 = 448,
		T_SCN_TUTORIAL1_9 = 449,
		T_SCN_TUTORIAL1_DESCRIP = 440,
		T_SCN_TUTORIAL1_EMAIL_BODY = 411,
		T_SCN_TUTORIAL1_WON = 412,
		T_SCN_TUTORIAL10_DESCRIP = 437,
		T_SCN_TUTORIAL10_EMAIL_BODY = 438,
		T_SCN_TUTORIAL10_WON = 439,
		T_SCN_TUTORIAL2_1 = 459,
		T_SCN_TUTORIAL2_10 = 468,
		T_SCN_TUTORIAL2_2 = 460,
		T_SCN_TUTORIAL2_3 = 461,
		T_SCN_TUTORIAL2_4 = 462,
		T_SCN_TUTORIAL2_5 = 463,
		T_SCN_TUTORIAL2_6 = 464,
		T_SCN_TUTORIAL2_7 = 465,
		T_SCN_TUTORIAL2_8 = 466,
		T_SCN_TUTORIAL2_9 = 467,
		T_SCN_TUTORIAL2_DESCRIP = 414,
		T_SCN_TUTORIAL2_EMAIL_BODY = 413,
		T_SCN_TUTORIAL2_WON = 415,
		T_SCN_TUTORIAL3_1 = 469,
		T_SCN_TUTORIAL3_10 = 478,
		T_SCN_TUTORIAL3_11 = 480,
		T_SCN_TUTORIAL3_12 = 479,
		T_SCN_TUTORIAL3_2 = 470,
		T_SCN_TUTORIAL3_3 = 471,
		T_SCN_TUTORIAL3_4 = 472,
		T_SCN_TUTORIAL3_5 = 473,
		T_SCN_TUTORIAL3_6 = 474,
		T_SCN_TUTORIAL3_7 = 475,
		T_SCN_TUTORIAL3_8 = 476,
		T_SCN_TUTORIAL3_9 = 477,
		T_SCN_TUTORIAL3_DESCRIP = 416,
		T_SCN_TUTORIAL3_EMAIL_BODY = 417,
		T_SCN_TUTORIAL3_WON = 418,
		T_SCN_TUTORIAL4_1 = 481,
		T_SCN_TUTORIAL4_10 = 490,
		T_SCN_TUTORIAL4_11 = 491,
		T_SCN_TUTORIAL4_12 = 492,
		T_SCN_TUTORIAL4_2 = 482,
		T_SCN_TUTORIAL4_3 = 483,
		T_SCN_TUTORIAL4_4 = 484,
		T_SCN_TUTORIAL4_5 = 485,
		T_SCN_TUTORIAL4_6 = 486,
		T_SCN_TUTORIAL4_7 = 487,
		T_SCN_TUTORIAL4_8 = 488,
		T_SCN_TUTORIAL4_9 = 489,
		T_SCN_TUTORIAL4_DESCRIP = 419,
		T_SCN_TUTORIAL4_WON = 420,
		T_SCN_TUTORIAL5_1 = 493,
		T_SCN_TUTORIAL5_10 = 502,
		T_SCN_TUTORIAL5_11 = 503,
		T_SCN_TUTORIAL5_12 = 504,
		T_SCN_TUTORIAL5_2 = 494,
		T_SCN_TUTORIAL5_3 = 495,
		T_SCN_TUTORIAL5_4 = 496,
		T_SCN_TUTORIAL5_5 = 497,
		T_SCN_TUTORIAL5_6 = 498,
		T_SCN_TUTORIAL5_7 = 499,
		T_SCN_TUTORIAL5_8 = 500,
		T_SCN_TUTORIAL5_9 = 501,
		T_SCN_TUTORIAL5_DESCRIP = 421,
		T_SCN_TUTORIAL5_EMAIL_BODY = 422,
		T_SCN_TUTORIAL5_WON = 423,
		T_SCN_TUTORIAL6_1 = 505,
		T_SCN_TUTORIAL6_10 = 514,
		T_SCN_TUTORIAL6_11 = 515,
		T_SCN_TUTORIAL6_12 = 516,
		T_SCN_TUTORIAL6_2 = 506,
		T_SCN_TUTORIAL6_3 = 507,
		T_SCN_TUTORIAL6_4 = 508,
		T_SCN_TUTORIAL6_5 = 509,
		T_SCN_TUTORIAL6_6 = 510,
		T_SCN_TUTORIAL6_7 = 511,
		T_SCN_TUTORIAL6_8 = 512,
		T_SCN_TUTORIAL6_9 = 513,
		T_SCN_TUTORIAL6_DESCRIP = 424,
		T_SCN_TUTORIAL6_EMAIL_BODY = 425,
		T_SCN_TUTORIAL6_WON = 426,
		T_SCN_TUTORIAL7_1 = 517,
		T_SCN_TUTORIAL7_10 = 526,
		T_SCN_TUTORIAL7_11 = 527,
		T_SCN_TUTORIAL7_12 = 528,
		T_SCN_TUTORIAL7_13 = 529,
		T_SCN_TUTORIAL7_2 = 518,
		T_SCN_TUTORIAL7_3 = 519,
		T_SCN_TUTORIAL7_4 = 520,
		T_SCN_TUTORIAL7_5 = 521,
		T_SCN_TUTORIAL7_6 = 522,
		T_SCN_TUTORIAL7_7 = 523,
		T_SCN_TUTORIAL7_8 = 524,
		T_SCN_TUTORIAL7_9 = 525,
		T_SCN_TUTORIAL7_DESCRIP = 427,
		T_SCN_TUTORIAL7_EMAIL_BODY = 428,
		T_SCN_TUTORIAL7_WON = 429,
		T_SCN_TUTORIAL8_1 = 530,
		T_SCN_TUTORIAL8_10 = 539,
		T_SCN_TUTORIAL8_11 = 540,
		T_SCN_TUTORIAL8_12 = 541,
		T_SCN_TUTORIAL8_13 = 542,
		T_SCN_TUTORIAL8_14 = 543,
		T_SCN_TUTORIAL8_15 = 544,
		T_SCN_TUTORIAL8_16 = 545,
		T_SCN_TUTORIAL8_17 = 546,
		T_SCN_TUTORIAL8_18 = 547,
		T_SCN_TUTORIAL8_19 = 548,
		T_SCN_TUTORIAL8_2 = 531,
		T_SCN_TUTORIAL8_20 = 549,
		T_SCN_TUTORIAL8_21 = 550,
		T_SCN_TUTORIAL8_3 = 532,
		T_SCN_TUTORIAL8_4 = 533,
		T_SCN_TUTORIAL8_5 = 534,
		T_SCN_TUTORIAL8_6 = 535,
		T_SCN_TUTORIAL8_7 = 536,
		T_SCN_TUTORIAL8_8 = 537,
		T_SCN_TUTORIAL8_9 = 538,
		T_SCN_TUTORIAL8_DESCRIP = 430,
		T_SCN_TUTORIAL8_EMAIL_BODY = 431,
		T_SCN_TUTORIAL8_WON = 432,
		T_SCN_TUTORIAL9_DESCRIP = 433,
		T_SCN_TUTORIAL9_EMAIL_BODY = 434,
		T_SCN_TUTORIAL9_LOST = 436,
		T_SCN_TUTORIAL9_WON = 435,
		T_SCN_WHACKMANIAC_DESCRIP = 363,
		T_SCN_WHACKMANIAC_EMAIL_BODY = 364,
		T_SCN_WHACKMANIAC_LOST = 366,
		T_SCN_WHACKMANIAC_NAME = 362,
		T_SCN_WHACKMANIAC_WON = 365,
		/// <summary>
		/// Enum.Parse with a member name returns the matching value, for example "T_SPLAT_RUN"
		/// gives 846. An unknown name throws ArgumentException, while Enum.TryParse returns false
		/// instead. Parse also accepts a numeric string and returns that number even when no member
		/// has it.
		/// </summary>
		T_SPLAT_ADRENALIZED = 892,
		T_SPLAT_AMAZING = 851,
		T_SPLAT_BONUS_XP = 843,
		T_SPLAT_CONTAGION = 852,
		T_SPLAT_ECSTACIC = 850,
		T_SPLAT_FIRE = 854,
		T_SPLAT_OUTBREAK = 853,
		T_SPLAT_OUTSTANDING = 849,
		T_SPLAT_PATIENT_CARDIAC = 845,
		T_SPLAT_PATIENT_DIED = 844,
		T_SPLAT_PERFECT = 847,
		T_SPLAT_RUN = 846,
		T_SPLAT_SAVED = 848,
		T_SPLAT_SUPERCLEAN = 855,
		T_TALK_D_CU_CHACHING = 222,
		T_TALK_D_CU_DOOMED = 221,
		T_TALK_D_CU_EXLAMATION = 224,
		T_TALK_D_CU_HMMM = 217,
		T_TALK_D_CU_INTERESTING = 219,
		T_TALK_D_CU_INTHEMONEY = 223,
		T_TALK_D_CU_NOTGOOD = 216,
		T_TALK_D_CU_QUESTIONS = 225,
		T_TALK_D_CU_SEENSOONER = 220,
		T_TALK_D_CU_SUSPICIOUS = 218,
		T_TALK_D_CU_YOULOOKOK = 226,
		T_TALK_D_DC_COMEBACKSOON = 241,
		T_TALK_D_DC_CONGRATS = 243,
		T_TALK_D_DC_RICH = 245,
		T_TALK_D_DC_SEEYOUSOON = 244,
		T_TALK_D_DC_STRONGER = 246,
		T_TALK_D_DC_THATWASCLOSE = 240,
		T_TALK_D_DC_WHEW = 239,
		T_TALK_D_DC_WHOAREYOU = 242,
		T_TALK_D_DEAD_BETTERLUCK = 247,
		T_TALK_D_DEAD_BETTERTOMORROW = 252,
		T_TALK_D_DEAD_FRACK = 250,
		T_TALK_D_DEAD_LEARNME = 251,
		T_TALK_D_DEAD_ONEFORME = 253,
		T_TALK_D_DEAD_OOPS = 248,
		T_TALK_D_DEAD_OWNED = 249,
		T_TALK_D_DEAD_SCORE = 254,
		T_TALK_D_DELIVERBABY = 728,
		T_TALK_D_DELIVERBABY2 = 729,
		T_TALK_D_DELIVERBABY3 = 730,
		T_TALK_D_DELIVERBABY4 = 731,
		T_TALK_D_DELIVERBABY5 = 732,
		T_TALK_D_HL_CONSTIPATED = 233,
		T_TALK_D_HL_COSTYOU = 236,
		T_TALK_D_HL_DAYOFF = 235,
		T_TALK_D_HL_DONOR = 234,
		T_TALK_D_HL_GOODLUCK = 230,
		T_TALK_D_HL_HEREUGO = 227,
		T_TALK_D_HL_IAMCONSTIPATED = 237,
		T_TALK_D_HL_LETMEKNOW = 228,
		T_TALK_D_HL_NOAGAIN = 232,
		T_TALK_D_HL_NOHURT = 229,
		T_TALK_D_HL_TIMETOLIVE = 231,
		T_TALK_D_HL_YOURDIAGNOSIS = 238,
		T_TALK_P_ACNE_CHECKEDON = 155,
		T_TALK_P_ACNE_GIVENCURE = 157,
		T_TALK_P_AHHH = 151,
		T_TALK_P_ASTHMA_BREATH = 129,
		T_TALK_P_ASTHMA_CHECKEDON = 163,
		T_TALK_P_ASTHMA_DEATH = 168,
		T_TALK_P_ASTHMA_DYING = 167,
		T_TALK_P_ASTHMA_GIFT = 169,
		T_TALK_P_ASTHMA_GIVENCURE = 165,
		T_TALK_P_ASTHMA_HEALED = 166,
		T_TALK_P_ASTHMA_PLACED = 164,
		T_TALK_P_BASE = 123,
		T_TALK_P_BATHROOM = 111,
		T_TALK_P_BILL = 115,
		T_TALK_P_BLEEDING = 119,
		T_TALK_P_BLIND_ADMIT = 170,
		T_TALK_P_BLIND_GIVENCURE = 172,
		T_TALK_P_BROKENBODY = 676,
		T_TALK_P_BURNED_ADMIT = 173,
		T_TALK_P_BURNED_CHECKEDON = 174,
		T_TALK_P_BURNED_GIVENCURE = 175,
		T_TALK_P_CENSORED_ADMIT = 292,
		T_TALK_P_CENSORED_CHECKEDON = 293,
		T_TALK_P_CENSORED_DEATH = 298,
		T_TALK_P_CENSORED_DYING = 297,
		T_TALK_P_CENSORED_GIVENCURE = 295,
		T_TALK_P_CENSORED_HEALED = 296,
		T_TALK_P_CENSORED_MEDPLACED = 294,
		T_TALK_P_CERTIFIED = 110,
		T_TALK_P_CHICKENPOX_ADMIT = 269,
		T_TALK_P_CHICKENPOX_CHECKEDON = 270,
		T_TALK_P_CHICKENPOX_DEATH = 275,
		T_TALK_P_CHICKENPOX_DYING = 274,
		T_TALK_P_CHICKENPOX_GIFT = 276,
		T_TALK_P_CHICKENPOX_GIVENCURE = 272,
		T_TALK_P_CHICKENPOX_HEALED = 273,
		T_TALK_P_CHICKENPOX_MEDSPLACED = 271,
		T_TALK_P_CHRONICSMOKER_ADMIT = 277,
		T_TALK_P_CHRONICSMOKER_CHECKEDON = 278,
		T_TALK_P_CHRONICSMOKER_DEATH = 283,
		T_TALK_P_CHRONICSMOKER_DYING = 282,
		T_TALK_P_CHRONICSMOKER_GIVENCURE = 279,
		T_TALK_P_CHRONICSMOKER_HEALED = 280,
		T_TALK_P_CHRONICSMOKER_MEDPLACED = 281,
		T_TALK_P_COLLEGE_1AND10 = 159,
		T_TALK_P_COLLEGE_4AND20 = 161,
		T_TALK_P_COLLEGE_MUFFLED = 158,
		T_TALK_P_COLLEGE_SACKED = 162,
		T_TALK_P_COLLEGE_TOUCHDOWN = 160,
		T_TALK_P_CONJGAL = 117,
		T_TALK_P_COST = 141,
		T_TALK_P_CRAZYGUY_ADMIT = 634,
		T_TALK_P_CRAZYGUY_CHECKEDON = 635,
		T_TALK_P_CRAZYGUY_DEATH = 636,
		T_TALK_P_CRAZYGUY_DYING = 633,
		T_TALK_P_CRAZYGUY_GIFT = 632,
		T_TALK_P_CRAZYGUY_GIVENCURE = 637,
		T_TALK_P_CRAZYGUY_HEALED = 638,
		T_TALK_P_CRAZYGUY_MEDPLACED = 639,
		T_TALK_P_DENTIST = 132,
		T_TALK_P_DIE = 106,
		T_TALK_P_EGOMANIAC_ADMIT = 177,
		T_TALK_P_EGOMANIAC_CHECKEDON = 178,
		T_TALK_P_EGOMANIAC_DEATH = 183,
		T_TALK_P_EGOMANIAC_DYING = 182,
		T_TALK_P_EGOMANIAC_GIFT = 184,
		T_TALK_P_EGOMANIAC_GIVENCURE = 180,
		T_TALK_P_EGOMANIAC_HEALED = 181,
		T_TALK_P_EGOMANIAC_MEDPLACED = 179,
		T_TALK_P_FEELBETTER = 147,
		T_TALK_P_FLU_ADMIT = 883,
		T_TALK_P_FLU_CHECKEDON = 884,
		T_TALK_P_FLU_DEATH = 885,
		T_TALK_P_FLU_DYING = 889,
		T_TALK_P_FLU_GIFT = 882,
		T_TALK_P_FLU_GIVENCURE = 886,
		T_TALK_P_FLU_HEALED = 887,
		T_TALK_P_FLU_MEDPLACED = 888,
		T_TALK_P_FORTELL = 127,
		T_TALK_P_GOODBYEWORLD = 113,
		T_TALK_P_GOSSIP1 = 134,
		T_TALK_P_GOSSIP2 = 135,
		T_TALK_P_GOSSIP3 = 136,
		T_TALK_P_GOSSIP4 = 137,
		T_TALK_P_GOSSIP5 = 138,
		T_TALK_P_GOSSIP6 = 139,
		T_TALK_P_GRANDMA = 130,
		T_TALK_P_HAPPYJUICE = 125,
		T_TALK_P_HEADACHE_LEAKAGE = 153,
		T_TALK_P_HELLO = 112,
		T_TALK_P_HELP = 102,
		T_TALK_P_HOME = 148,
		T_TALK_P_HUMPTY_ADMIT = 685,
		T_TALK_P_HUMPTY_CHECKEDON = 686,
		T_TALK_P_HUMPTY_DEATH = 690,
		T_TALK_P_HUMPTY_GIVENCURE = 688,
		T_TALK_P_HUMPTY_HEALED = 689,
		T_TALK_P_HUMPTY_MEDSPLACED = 687,
		T_TALK_P_HUNGRY = 104,
		T_TALK_P_HUNGRY_ADMIT = 677,
		T_TALK_P_HUNGRY_CHECKEDON = 678,
		T_TALK_P_HUNGRY_DEATH = 683,
		T_TALK_P_HUNGRY_DYING = 682,
		T_TALK_P_HUNGRY_GIFTGIVEN = 684,
		T_TALK_P_HUNGRY_GIVENCURE = 680,
		T_TALK_P_HUNGRY_HEALED = 681,
		T_TALK_P_HUNGRY_MEDSPLACED = 679,
		T_TALK_P_HURRY = 144,
		T_TALK_P_INSOMINA_HEALED = 118,
		T_TALK_P_INSOMNIA_ADMIT = 185,
		T_TALK_P_INSOMNIA_CHECKEDON = 186,
		T_TALK_P_INSOMNIA_DEATH = 189,
		T_TALK_P_INSOMNIA_DYING = 188,
		T_TALK_P_INSOMNIA_GIFT = 190,
		T_TALK_P_INSOMNIA_GIVENCURE = 187,
		T_TALK_P_INSURANCE = 116,
		T_TALK_P_LEAKY = 142,
		T_TALK_P_LEGS = 128,
		T_TALK_P_LIGHT = 131,
		T_TALK_P_LIVE = 120,
		T_TALK_P_MOMMY_ADMIT = 722,
		T_TALK_P_MOMMY_BREATH = 727,
		T_TALK_P_MOMMY_CHECKEDON = 724,
		T_TALK_P_MOMMY_GIFT = 723,
		T_TALK_P_MOMMY_GIVENCURE = 725,
		T_TALK_P_MOMMY_HEALED = 726,
		T_TALK_P_MOMMY_MEDPLACED = 733,
		T_TALK_P_NARCOLEPSY_ADMIT = 615,
		T_TALK_P_NARCOLEPSY_CHECKEDON = 616,
		T_TALK_P_NARCOLEPSY_DEATH = 617,
		T_TALK_P_NARCOLEPSY_GIFT = 621,
		T_TALK_P_NARCOLEPSY_GIFT2 = 622,
		T_TALK_P_NARCOLEPSY_GIFT3 = 623,
		T_TALK_P_NARCOLEPSY_GIVENCURE = 618,
		T_TALK_P_NARCOLEPSY_HEALED = 619,
		T_TALK_P_NARCOLEPSY_MEDPLACED = 620,
		T_TALK_P_NICE = 126,
		T_TALK_P_NOFEELGOOD = 121,
		T_TALK_P_NORMAL = 124,
		T_TALK_P_NOTGOOD = 150,
		T_TALK_P_NOTMYDOCTOR = 176,
		T_TALK_P_OHNO = 105,
		T_TALK_P_OUCH = 103,
		T_TALK_P_OUT = 152,
		T_TALK_P_OUTOFHERE = 114,
		T_TALK_P_POISONED_ADMIT = 642,
		T_TALK_P_POISONED_CHECKEDON = 643,
		T_TALK_P_POISONED_DEATH = 644,
		T_TALK_P_POISONED_DYING = 641,
		T_TALK_P_POISONED_GIFT = 640,
		T_TALK_P_POISONED_GIVENCURE = 645,
		T_TALK_P_POISONED_HEALED = 646,
		T_TALK_P_POISONED_MEDPLACED = 647,
		T_TALK_P_PREGNANT_ADMIT = 199,
		T_TALK_P_PREGNANT_CHECKEDON = 200,
		T_TALK_P_PREGNANT_GIFT = 204,
		T_TALK_P_PREGNANT_GIVENCURE = 202,
		T_TALK_P_PREGNANT_HEALED = 203,
		T_TALK_P_PREGNANT_MEDPLACED = 201,
		T_TALK_P_SCHIZO_ADMIT = 659,
		T_TALK_P_SCHIZO_DEATH = 661,
		T_TALK_P_SCHIZO_HEALED = 660,
		T_TALK_P_SCHIZO1 = 656,
		T_TALK_P_SCHIZO2 = 657,
		T_TALK_P_SCHIZO3 = 658,
		T_TALK_P_SEENYOU = 145,
		T_TALK_P_SINGER_ADMIT = 650,
		T_TALK_P_SINGER_CHECKEDON = 651,
		T_TALK_P_SINGER_DEATH = 652,
		T_TALK_P_SINGER_DYING = 649,
		T_TALK_P_SINGER_GIFT = 648,
		T_TALK_P_SINGER_GIVENCURE = 653,
		T_TALK_P_SINGER_HEALED = 654,
		T_TALK_P_SINGER_MEDPLACED = 655,
		T_TALK_P_SMOKING = 140,
		T_TALK_P_SUING = 107,
		T_TALK_P_SUNBURN_ADMIT = 377,
		T_TALK_P_SUNBURN_CHECKEDON = 378,
		T_TALK_P_SUNBURN_DEATH = 382,
		T_TALK_P_SUNBURN_DYING = 383,
		T_TALK_P_SUNBURN_GIFT = 384,
		T_TALK_P_SUNBURN_GIVENCURE = 380,
		T_TALK_P_SUNBURN_HEALED = 381,
		T_TALK_P_SUNBURN_MEDPLACED = 379,
		T_TALK_P_SWEETSASSY = 122,
		T_TALK_P_TEMPERTANTRUM_1 = 666,
		T_TALK_P_TEMPERTANTRUM_2 = 667,
		T_TALK_P_TEMPERTANTRUM_3 = 668,
		T_TALK_P_TEMPERTANTRUM_4 = 669,
		T_TALK_P_TEMPERTANTRUM_5 = 670,
		T_TALK_P_TEMPERTANTRUM_6 = 671,
		T_TALK_P_TEMPERTANTRUM_7 = 672,
		T_TALK_P_TEMPERTANTRUM_8 = 673,
		T_TALK_P_THANKS = 109,
		T_TALK_P_THATDOESIT = 154,
		T_TALK_P_TOOKLONG = 156,
		T_TALK_P_TOURETTE1 = 624,
		T_TALK_P_TOURETTE2 = 625,
		T_TALK_P_TOURETTE3 = 626,
		T_TALK_P_TOURETTE4 = 627,
		T_TALK_P_TOURETTE5 = 628,
		T_TALK_P_TOURETTE6 = 629,
		T_TALK_P_TOURETTE7 = 630,
		T_TALK_P_TOURETTE8 = 631,
		T_TALK_P_TV_ADMIT = 191,
		T_TALK_P_TV_CHECKEDON = 192,
		T_TALK_P_TV_DEATH = 197,
		T_TALK_P_TV_DYING = 196,
		T_TALK_P_TV_GIFT = 198,
		T_TALK_P_TV_GIVENCURE = 194,
		T_TALK_P_TV_HEALED = 195,
		T_TALK_P_TV_MEDPLACED = 193,
		T_TALK_P_UGLY_ADMIT = 205,
		T_TALK_P_UGLY_CHECKEDON = 206,
		T_TALK_P_UGLY_DEATH = 211,
		T_TALK_P_UGLY_GIVENCURE = 208,
		T_TALK_P_UGLY_HEALED = 209,
		T_TALK_P_UGLY_MEDPLACED = 207,
		T_TALK_P_ULCER_ADMIT = 212,
		T_TALK_P_ULCER_CHECKEDON = 213,
		T_TALK_P_ULCER_GIVENCURE = 215,
		T_TALK_P_ULCER_MEDPLACED = 214,
		T_TALK_P_UMM = 133,
		T_TALK_P_WOOZY = 143,
		T_TALK_P_WORSE = 149,
		T_TALK_P_YOUASLEEP = 146,
		T_TALK_P_YUMMY = 108,
		T_UI_ANALYTICS_BUTTON_DISABLE = 776,
		T_UI_ANALYTICS_BUTTON_ENABLE = 775,
		T_UI_ANALYTICS_OFF = 774,
		T_UI_ANALYTICS_ON = 773,
		T_UI_ASKTOBUYMUFFINSANDUNLOCKHOSP = 891,
		T_UI_ASKTOUNLOCKHOSP = 890,
		T_UI_CHALLENGE = 336,
		T_UI_CHALLENGE_RESULT_LOST = 338,
		T_UI_CHALLENGE_RESULT_TIE = 339,
		T_UI_CHALLENGE_RESULT_WIN = 337,
		T_UI_CLOSE = 593,
		T_UI_CONTINUE = 392,
		T_UI_EOD_NODISCHARGE = 373,
		T_UI_EOD_RESULT = 374,
		T_UI_EOD_RESULTS = 372,
		T_UI_EXIT_HOSPITAL_CONFIRM = 719,
		T_UI_EXPORT_DESCRIP = 777,
		T_UI_FREE_MUFFINS = 333,
		T_UI_NETWORK_REQUIRED = 600,
		T_UI_NETWORKREQUIRED_TO_DOWNLOAD = 842,
		T_UI_NOT_LATEST_VERSION = 601,
		T_UI_PURCHASE_CANCELLED = 596,
		T_UI_PURCHASE_FAILED = 595,
		T_UI_PURCHASE_IN_PROGRESS = 597,
		T_UI_PURCHASE_SUCCESSFUL = 594,
		T_UI_RATE_MSG = 801,
		T_UI_RATE_TITLE = 800,
		T_UI_ROOM_AUTOPSY = 807,
		T_UI_ROOM_INTENSIVECARE = 804,
		T_UI_ROOM_MATERNITY = 805,
		T_UI_ROOM_PSYCHIATRIC = 803,
		T_UI_ROOM_QUARANTINE = 808,
		T_UI_ROOM_SPLENDID = 802,
		T_UI_ROOM_SURGICAL = 806,
		T_UI_STAT_CHALLENGES_ATTEMPTED = 761,
		T_UI_STAT_CHALLENGES_LOST = 763,
		T_UI_STAT_CHALLENGES_TIED = 764,
		T_UI_STAT_CHALLENGES_WON = 762,
		T_UI_STAT_CHECKUPTOOLS = 745,
		T_UI_STAT_COINS_EARNED = 768,
		T_UI_STAT_COINS_SPENT = 769,
		T_UI_STAT_CURETOOLS = 746,
		T_UI_STAT_DIAGNOSISTOOLS = 747,
		T_UI_STAT_DOCOFFICE_HIGHSCORE = 750,
		T_UI_STAT_FRIENDS = 770,
		T_UI_STAT_FRIENDS_DIED = 771,
		T_UI_STAT_GAMEDAYS = 740,
		T_UI_STAT_GRAVEYARD_VISITS = 772,
		T_UI_STAT_LOCALCLINIC_HIGHSCORE = 751,
		T_UI_STAT_MEDSCHOOL_HIGHSCORE = 749,
		T_UI_STAT_METRO_HIGHSCORE = 752,
		T_UI_STAT_MUFFINS_EARNED = 766,
		T_UI_STAT_MUFFINS_SPENT = 767,
		T_UI_STAT_MUMMIES = 741,
		T_UI_STAT_MUMMIES_KILLED = 742,
		T_UI_STAT_PATIENTS_CURED = 736,
		T_UI_STAT_PATIENTS_DIED = 738,
		T_UI_STAT_POWERUPS = 748,
		T_UI_STAT_RESEARCH_HIGHSCORE = 753,
		T_UI_STAT_SCENARIOS_ATTEMPTED = 758,
		T_UI_STAT_SCENARIOS_LOST = 760,
		T_UI_STAT_SCENARIOS_WON = 759,
		T_UI_STAT_SINK_VISITS = 765,
		T_UI_STAT_STARS_BRONZE = 754,
		T_UI_STAT_STARS_GOLD = 756,
		T_UI_STAT_STARS_RAINBOW = 757,
		T_UI_STAT_STARS_SILVER = 755,
		T_UI_STAT_VIP_CURED = 737,
		T_UI_STAT_VIPS_DIED = 739,
		T_UI_STAT_ZOMBIES = 743,
		T_UI_STAT_ZOMBIES_KILLED = 744,
		T_UI_YOULOST = 376,
		T_UI_YOUWON = 375,
		T_VGF_ANESTHESIA_DESCRIP = 721,
		T_VGF_ANESTHESIA_NAME = 720,
		T_VGF_AVATAR_DQET10_DESCRIP = 91,
		T_VGF_AVATAR_DQET10_NAME = 90,
		T_VGF_AVATAR_DQETPERM_DESCRIP = 93,
		T_VGF_AVATAR_DQETPERM_NAME = 92,
		T_VGF_AVATAR_DQETPERMUP_DESCRIP = 95,
		T_VGF_AVATAR_DQETPERMUP_NAME = 94,
		T_VGF_AVATAR_DRSHACK_DESCRIP = 791,
		T_VGF_AVATAR_DRSHACK_NAME = 790,
		T_VGF_AVATAR_NQET10_DESCRIP = 97,
		T_VGF_AVATAR_NQET10_NAME = 96,
		T_VGF_AVATAR_NQETPERM_DESCRIP = 99,
		T_VGF_AVATAR_NQETPERM_NAME = 98,
		T_VGF_AVATAR_NQETPERMUP_DESCRIP = 101,
		T_VGF_AVATAR_NQETPERMUP_NAME = 100,
		T_VGF_BREATHALYZER_DESCRIP = 573,
		T_VGF_BREATHALYZER_NAME = 572,
		T_VGF_DOCOFFICE_DESCRIP = 13,
		T_VGF_DOCOFFICE_DESCRIP_WORLD = 14,
		T_VGF_DOCOFFICE_NAME = 12,
		T_VGF_FLOWERFRIDGE_DESCRIP = 585,
		T_VGF_FLOWERFRIDGE_NAME = 584,
		T_VGF_FURNITURE_AQUARIUM_DESCRIP = 789,
		T_VGF_FURNITURE_AQUARIUM_NAME = 788,
		T_VGF_FURNITURE_BED_DESCRIP = 39,
		T_VGF_FURNITURE_BED_NAME = 38,
		T_VGF_FURNITURE_CHAIR_DESCRIP = 41,
		T_VGF_FURNITURE_CHAIR_NAME = 40,
		T_VGF_FURNITURE_CHAIRVIP_DESCRIP = 599,
		T_VGF_FURNITURE_CHAIRVIP_NAME = 598,
		T_VGF_FURNITURE_FENCE_DESCRIP = 793,
		T_VGF_FURNITURE_FENCE_NAME = 792,
		T_VGF_FURNITURE_KEY_DESCRIP = 43,
		T_VGF_FURNITURE_KEY_NAME = 42,
		T_VGF_FURNITURE_PLANT_DESCRIP = 795,
		T_VGF_FURNITURE_PLANT_NAME = 794,
		T_VGF_FURNITURE_TABLE_DESCRIP = 797,
		T_VGF_FURNITURE_TABLE_NAME = 796,
		T_VGF_GAMETABLE_DESCRIP = 781,
		T_VGF_GAMETABLE_NAME = 780,
		T_VGF_GIFTBOX_CHOCOLATE_DESCRIP = 35,
		T_VGF_GIFTBOX_CHOCOLATE_NAME = 34,
		T_VGF_GIFTBOX_FRUITCAKE_DESCRIP = 37,
		T_VGF_GIFTBOX_FRUITCAKE_NAME = 36,
		T_VGF_GIFTBOX_MACNCHEESE_DESCRIP = 33,
		T_VGF_GIFTBOX_MACNCHEESE_NAME = 32,
		T_VGF_GIFTBOX_MYSTERYMEAT_DESCRIP = 31,
		T_VGF_GIFTBOX_MYSTERYMEAT_NAME = 30,
		T_VGF_GRAVEYARD_DESCRIP_WORLD = 25,
		T_VGF_GRAVEYARD_NAME = 24,
		T_VGF_LOCALCLINIC_DESCRIP = 16,
		T_VGF_LOCALCLINIC_DESCRIP_WORLD = 17,
		T_VGF_LOCALCLINIC_NAME = 15,
		T_VGF_MACHINE_BREATHING = 778,
		T_VGF_MACHINE_BREATHING_DESCRIP = 779,
		T_VGF_MACHINE_DEFIBRILLATOR_NAME = 734,
		T_VGF_MACHINE_FIREHYDRANT_DESCRIP = 53,
		T_VGF_MACHINE_FIREHYDRANT_NAME = 52,
		T_VGF_MACHINE_FOODOMATIC_DESCRIP = 45,
		T_VGF_MACHINE_FOODOMATIC_NAME = 44,
		T_VGF_MACHINE_HEALING1_DESCRIP = 898,
		T_VGF_MACHINE_HEALING1_NAME = 897,
		T_VGF_MACHINE_HEALING2_DESCRIP = 900,
		T_VGF_MACHINE_HEALING2_NAME = 899,
		T_VGF_MACHINE_HEALING3_DESCRIP = 902,
		T_VGF_MACHINE_HEALING3_NAME = 901,
		T_VGF_MACHINE_HEALING4_DESCRIP = 904,
		T_VGF_MACHINE_HEALING4_NAME = 903,
		T_VGF_MACHINE_HEARTMON_DESCRIP = 799,
		T_VGF_MACHINE_HOLO_DESCRIPT = 785,
		T_VGF_MACHINE_HOLO_NAME = 784,
		T_VGF_MACHINE_IV_DESCRIP = 51,
		T_VGF_MACHINE_IV_NAME = 50,
		T_VGF_MACHINE_LOBOTOMIZER_DESCRIP = 324,
		T_VGF_MACHINE_LOBOTOMIZER_NAME = 323,
		T_VGF_MACHINE_MRI_DESCRIP = 783,
		T_VGF_MACHINE_MRI_NAME = 782,
		T_VGF_MACHINE_SHOCK_DESCRIP = 330,
		T_VGF_MACHINE_SHOCK_NAME = 329,
		T_VGF_MACHINE_SONOGRAM_DESCRIP = 49,
		T_VGF_MACHINE_SONOGRAM_NAME = 48,
		T_VGF_MACHINE_URINATOR_DESCRIP = 47,
		T_VGF_MACHINE_URINATOR_NAME = 46,
		T_VGF_MACHINE_VACUUM_DESCRIP = 326,
		T_VGF_MACHINE_VACUUM_NAME = 325,
		T_VGF_MACHINE_XRAY_DESCRIP = 675,
		T_VGF_MACHINE_XRAY_NAME = 674,
		T_VGF_MACHINES_BEDBUBBLE_DESCRIP = 787,
		T_VGF_MACHINES_BEDBUBBLE_NAME = 786,
		T_VGF_MACHING_DEFIBRILLATOR_DESCRIP = 735,
		T_VGF_MACHING_HEARTMON_NAME = 798,
		T_VGF_MEDICALSCHOOL_DESCRIP_WORLD = 10,
		T_VGF_MEDICALSCHOOL_NAME = 11,
		T_VGF_METROHOSPITAL_DESCRIP = 19,
		T_VGF_METROHOSPITAL_DESCRIP_WORLD = 20,
		T_VGF_METROHOSPITAL_NAME = 18,
		T_VGF_MUFFIN_PACK1_DESCRIP = 3,
		T_VGF_MUFFIN_PACK1_NAME = 2,
		T_VGF_MUFFIN_PACK2_DESCRIP = 5,
		T_VGF_MUFFIN_PACK2_NAME = 4,
		T_VGF_MUFFIN_PACK3_DESCRIP = 7,
		T_VGF_MUFFIN_PACK3_NAME = 6,
		T_VGF_MUFFIN_PACK4_DESCRIP = 9,
		T_VGF_MUFFIN_PACK4_NAME = 8,
		T_VGF_MUFFIN_PACK5_DESCRIP = 896,
		T_VGF_MUFFIN_PACK5_NAME = 895,
		T_VGF_MUFFINS_FREE_DESCRIP = 332,
		T_VGF_MUFFINS_FREE_NAME = 331,
		T_VGF_NEWSRACK_DESCRIP = 335,
		T_VGF_NEWSRACK_NAME = 334,
		T_VGF_PRIVATEPRACTICE_NAME = 26,
		T_VGF_PRIVATEPRACTICE_WORLD_DESCRIP = 27,
		T_VGF_PU_BANDAGE_DESCRIP = 67,
		T_VGF_PU_BANDAGE_NAME = 66,
		T_VGF_PU_CHECKUP_DESCRIP = 289,
		T_VGF_PU_CHECKUP_NAME = 288,
		T_VGF_PU_COINS_DESCRIP = 287,
		T_VGF_PU_COINS_NAME = 286,
		T_VGF_PU_CURE_DESCRIP = 291,
		T_VGF_PU_CURE_NAME = 290,
		T_VGF_PU_FACEMASK_DESCRIP = 85,
		T_VGF_PU_FACEMASK_NAME = 84,
		T_VGF_PU_GLOVES_DESCRIP = 81,
		T_VGF_PU_GLOVES_NAME = 80,
		T_VGF_PU_HAMMER_DESCRIP = 59,
		T_VGF_PU_HAMMER_NAME = 58,
		T_VGF_PU_OTOSCOPE_DESCRIP = 55,
		T_VGF_PU_OTOSCOPE_NAME = 54,
		T_VGF_PU_PDA_DESCRIP = 83,
		T_VGF_PU_PDA_NAME = 82,
		T_VGF_PU_PROBE_DESCRIP = 63,
		T_VGF_PU_PROBE_NAME = 62,
		T_VGF_PU_SAW_DESCRIP = 71,
		T_VGF_PU_SAW_NAME = 70,
		T_VGF_PU_SCALPEL_DESCRIP = 73,
		T_VGF_PU_SCALPEL_NAME = 72,
		T_VGF_PU_SCISSORS_DESCRIP = 65,
		T_VGF_PU_SCISSORS_NAME = 64,
		T_VGF_PU_SHOES_DESCRIP = 75,
		T_VGF_PU_SHOES_NAME = 74,
		T_VGF_PU_SOAP_DESCRIP = 77,
		T_VGF_PU_SOAP_NAME = 76,
		T_VGF_PU_SPHYMETER_DESCRIP = 57,
		T_VGF_PU_SPHYMETER_NAME = 56,
		T_VGF_PU_TAPE_DESCRIP = 69,
		T_VGF_PU_TAPE_NAME = 68,
		T_VGF_PU_THERMOMETER_DESCRIP = 61,
		T_VGF_PU_THERMOMETER_NAME = 60,
		T_VGF_PU_WHIP_DESCRIP = 79,
		T_VGF_PU_WHIP_NAME = 78,
		T_VGF_PU_XP10_DESCRIP = 285,
		T_VGF_PU_XP10_NAME = 284,
		T_VGF_PU_XP15_DESCRIP = 664,
		T_VGF_PU_XP15_NAME = 662,
		T_VGF_PU_XP20_DESCRIP = 665,
		T_VGF_PU_XP20_NAME = 663,
		T_VGF_QUICKIMED_DESCRIP_WORLD = 29,
		T_VGF_QUICKIMED_NAME = 28,
		T_VGF_RESEARCHCENTER_DESCRIP = 22,
		T_VGF_RESEARCHCENTER_DESCRIP_WORLD = 23,
		T_VGF_RESEARCHCENTER_NAME = 21,
		T_VGF_ROBOT_NURSE_10MIN_DESCRIP = 328,
		T_VGF_ROBOT_NURSE_10MIN_NAME = 327,
		T_VGF_ROBOT_WR_10MIN_DESCRIP = 322,
		T_VGF_ROBOT_WR_10MIN_NAME = 321,
		T_VGF_STAR_CONVERSION_DESCRIP = 894,
		T_VGF_STAR_CONVERSION_TITLE = 893,
		T_VGF_TITLE_ARTIST_DESCRIP = 714,
		T_VGF_TITLE_ARTIST_NAME = 713,
		T_VGF_TITLE_AUTOPSIEST_DESCRIP = 614,
		T_VGF_TITLE_AUTOPSIEST_NAME = 613,
		T_VGF_TITLE_BABYSITTER_DESCRIP = 704,
		T_VGF_TITLE_BABYSITTER_NAME = 703,
		T_VGF_TITLE_CLEANINGLADY_DESCRIP = 718,
		T_VGF_TITLE_CLEANINGLADY_NAME = 717,
		T_VGF_TITLE_COSMOLOGIST_DESCRIP = 698,
		T_VGF_TITLE_COSMOLOGIST_NAME = 697,
		T_VGF_TITLE_DOCTOR1_DESCRIP = 264,
		T_VGF_TITLE_DOCTOR1_NAME = 263,
		T_VGF_TITLE_ELITIST_DESCRIP = 706,
		T_VGF_TITLE_ELITIST_NAME = 705,
		T_VGF_TITLE_FOOTBALLCOACH_DESCRIP = 702,
		T_VGF_TITLE_FOOTBALLCOACH_NAME = 701,
		T_VGF_TITLE_FPOLIT_DESCRIP = 89,
		T_VGF_TITLE_FPOLIT_NAME = 88,
		T_VGF_TITLE_HENHUNTER_DESCRIP = 692,
		T_VGF_TITLE_HENHUNTER_NAME = 691,
		T_VGF_TITLE_HOBBYIST_DESCRIP = 708,
		T_VGF_TITLE_HOBBYIST_NAME = 707,
		T_VGF_TITLE_HOTELMANAGER_DESCRIP = 268,
		T_VGF_TITLE_HOTELMANAGER_NAME = 267,
		T_VGF_TITLE_INTENSIVIST_DESCRIP = 606,
		T_VGF_TITLE_INTENSIVIST_NAME = 605,
		T_VGF_TITLE_INTERN_DESCRIP = 87,
		T_VGF_TITLE_INTERN_NAME = 86,
		T_VGF_TITLE_LUMBERJACK_DESCRIP = 710,
		T_VGF_TITLE_LUMBERJACK_NAME = 709,
		T_VGF_TITLE_MASTERCHEF_DESCRIP = 835,
		T_VGF_TITLE_MASTERCHEF_NAME = 834,
		T_VGF_TITLE_METAPHYSICIAN_DESCRIP = 694,
		T_VGF_TITLE_METAPHYSICIAN_NAME = 693,
		T_VGF_TITLE_NERD_DESCRIP = 716,
		T_VGF_TITLE_NERD_NAME = 715,
		T_VGF_TITLE_OBSTETRICIAN_DESCRIP = 612,
		T_VGF_TITLE_OBSTETRICIAN_NAME = 611,
		T_VGF_TITLE_PSYCHOLOGIST_DESCRIP = 266,
		T_VGF_TITLE_PSYCHOLOGIST_NAME = 265,
		T_VGF_TITLE_PYROTECHNICIAN_DESCRIP = 696,
		T_VGF_TITLE_PYROTECHNICIAN_NAME = 695,
		T_VGF_TITLE_QUARANTINE_DESCRIP = 608,
		T_VGF_TITLE_QUARANTINE_NAME = 607,
		T_VGF_TITLE_RESEARCHER_DESCRIP = 260,
		T_VGF_TITLE_RESEARCHER_NAME = 259,
		T_VGF_TITLE_RESIDENT_DESCRIP = 256,
		T_VGF_TITLE_RESIDENT_NAME = 255,
		T_VGF_TITLE_SPECIALIST_DESCRIP = 258,
		T_VGF_TITLE_SPECIALIST_NAME = 257,
		T_VGF_TITLE_SURGEON_DESCRIP = 610,
		T_VGF_TITLE_SURGEON_NAME = 609,
		T_VGF_TITLE_SURGEONGENERAL_DESCRIP = 262,
		T_VGF_TITLE_SURGEONGENERAL_NAME = 261,
		T_VGF_TITLE_TALENTSCOUT_DESCRIP = 712,
		T_VGF_TITLE_TALENTSCOUT_NAME = 711,
		T_VGF_TITLE_XENOARCHAEOLOGIST_DESCRIP = 700,
		T_VGF_TITLE_XENOARCHAEOLOGIST_NAME = 699,
		T_VGF_TV_DESCRIP = 587,
		T_VGF_TV_NAME = 586,
		T_WM_WELCOME_1_DESCRIP = 386,
		T_WM_WELCOME_1_TITLE = 385,
		T_WM_WELCOME_10_DESCRIP = 406,
		T_WM_WELCOME_10_TITLE = 405,
		T_WM_WELCOME_11_DESCRIP = 408,
		T_WM_WELCOME_11_TITLE = 407,
		T_WM_WELCOME_12_DESCRIP = 410,
		T_WM_WELCOME_12_TITLE = 409,
		T_WM_WELCOME_2_DESCRIP = 388,
		T_WM_WELCOME_2_TITLE = 387,
		T_WM_WELCOME_3_BUTTON = 391,
		T_WM_WELCOME_3_DESCRIP = 390,
		T_WM_WELCOME_3_TITLE = 389,
		T_WM_WELCOME_4_DESCRIP = 394,
		T_WM_WELCOME_4_TITLE = 393,
		T_WM_WELCOME_5_DESCRIP = 396,
		T_WM_WELCOME_5_TITLE = 395,
		T_WM_WELCOME_6_DESCRIP = 398,
		T_WM_WELCOME_6_TITLE = 397,
		T_WM_WELCOME_7_DESCRIP = 400,
		T_WM_WELCOME_7_TITLE = 399,
		T_WM_WELCOME_8_DESCRIP = 402,
		T_WM_WELCOME_8_TITLE = 401,
		T_WM_WELCOME_9_DESCRIP = 404,
		T_WM_WELCOME_9_TITLE = 403,
		T_WM_WELCOME_DONE_BUTTON = 604,
		T_WM_WELCOME_DONE_DESCRIP = 603,
		/// <summary>
		/// The last member written is T_WM_WELCOME_DONE_TITLE (602), but the largest value is
		/// T_VGF_MACHINE_HEALING4_DESCRIP (904). Code that needs an upper bound should take the
		/// maximum of Enum.GetValues rather than the last declared member.
		/// </summary>
		T_WM_WELCOME_DONE_TITLE = 602
	}
}
