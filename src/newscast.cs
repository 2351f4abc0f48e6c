/*
 * Fetches up to two news items from the server and loads images into four textures, reporting each
 * outcome to the plyBlox graph as a named event. getnews fills the title, body, image and link
 * fields of slots a and b, and updateimage downloads urlimage into the texture picked by its
 * index; the caller sets urlimage before starting each image load. Both run as coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using plyBloxKit;
using UnityEngine.Advertisements;
using DarkTonic.MasterAudio;
using DG.Tweening;
using FSG.MeshAnimator;
using plyGame;
using plyRPG;
using plyCommon;
using plyPool;
using MyBox;
using Easy.Events.Goodies;
using Easy.Events;
using EasyMobile;

public class newscast : MonoBehaviour
{
	private String url = "http://gamedata.example/newcontent.php";

	public String urlimage;

	Texture2D tex;

	/// <summary>
	/// Both arrays are replaced by the results of Split, so their starting sizes have no effect.
	/// </summary>
	private String[] firstdata = new String[3];

	int totaldata;

	private String[] rowdata = new String[6];

	public Texture2D texa;

	public String titlea;
	public String bodya;
	public String imageonea;
	public String imagetwoa;
	public int linksa;
	public int posteda;

	public Texture2D texb;

	public String titleb;
	public String bodyb;
	public String imageoneb;
	public String imagetwob;
	public int linksb;
	public int postedb;

	public Texture2D texc;

	public Texture2D texd;

	/// <summary>
	/// Reference time the server timestamps are subtracted from to get each post's age.
	/// </summary>
	public int newsmicrotime;

	public void BloxEvent(String ChiEvent)
	{
		plyBlox ply = GetComponent<plyBlox>();
		ply.RunEvent(ChiEvent);
	}

	/// <summary>
	/// Index 1 to 4 maps to texa, texb, texc and texd; any other index downloads but raises no
	/// event.
	/// </summary>
	IEnumerator updateimage(int imageindex)
	{
		using (WWW www = new WWW(urlimage))
		{
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				BloxEvent("mainerror");
			}
			else
			{
				if(imageindex==1)
				{
					// The previous texture is destroyed before being replaced so it is not left in
					// memory.
					Destroy(texa);
					// The 4x4 size is a placeholder; LoadImageIntoTexture resizes the texture to
					// the downloaded image.
					texa = new Texture2D(4, 4, TextureFormat.RGB24, false);
					www.LoadImageIntoTexture(texa);
					BloxEvent("imageloadeda");
				}
				else if(imageindex==3)
				{
					Destroy(texc);
					texc = new Texture2D(4, 4, TextureFormat.RGB24, false);
					www.LoadImageIntoTexture(texc);
					BloxEvent("imageloadedc");
				}
				else if(imageindex==2)
				{
					Destroy(texb);
					texb = new Texture2D(4, 4, TextureFormat.RGB24, false);
					www.LoadImageIntoTexture(texb);
					BloxEvent("imageloadedb");
				}
				else if(imageindex==4)
				{
					Destroy(texd);
					texd = new Texture2D(4, 4, TextureFormat.RGB24, false);
					www.LoadImageIntoTexture(texd);	
					BloxEvent("imageloadedd");
				}
			}
		}
	}

	IEnumerator getnews()
	{
		String finalurl;

		// Sent as a plain GET with the request number in the query string.
		finalurl = url+"?request=1";
		
		WWW download = new WWW(finalurl);

		yield return download;

		if(!string.IsNullOrEmpty(download.error))
		{
			BloxEvent("ErrorConnecting");
		}
		else
		{

			// Expected reply: an item count ("1" or "2") followed by '*' and one '|'-separated row
			// of six fields per item.
			firstdata=download.text.Split('*');
			// A reply with no '*' gives totaldata 0 and goes straight to "nonews".
			totaldata = firstdata.Length-1;

			if(totaldata>0)
			{
				if(firstdata[0]=="1")
				{
					rowdata=firstdata[1].Split('|');

					titlea=rowdata[0];
					bodya=rowdata[1];
					imageonea=rowdata[2];
					imagetwoa=rowdata[3];
					linksa = Int32.Parse(rowdata[4]);
					// Posted age is newsmicrotime minus the row's timestamp; for example 1000
					// minus 400 gives 600.
					posteda = newsmicrotime - Int32.Parse(rowdata[5]);

					BloxEvent("onenews");
				}
				else if(firstdata[0]=="2")
				{
					rowdata=firstdata[1].Split('|');

					titlea=rowdata[0];
					bodya=rowdata[1];
					imageonea=rowdata[2];
					imagetwoa=rowdata[3];
					linksa = Int32.Parse(rowdata[4]);
					posteda = newsmicrotime - Int32.Parse(rowdata[5]);

					rowdata=firstdata[2].Split('|');

					titleb=rowdata[0];
					bodyb=rowdata[1];
					imageoneb=rowdata[2];
					imagetwob=rowdata[3];
					linksb = Int32.Parse(rowdata[4]);
					postedb = newsmicrotime - Int32.Parse(rowdata[5]);

					BloxEvent("twonews");
				}
				else
				{
					Debug.Log("nonews");
					BloxEvent("nonews");
				}
			}
			else
			{
				BloxEvent("nonews");
			}
		}
		download.Dispose();
	}
}
