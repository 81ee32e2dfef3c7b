/*
 * Plain data record for one post: its sequence number, text, read and usable flags, and the times
 * it was received, read and used.
 */
using UnityEngine;
using System;

public class Post
{

    public int PostSeq { get; set; }
    public string Title { get; set; }
    public string Comment { get; set; }
    public bool IsRead { get; set; }
    public bool CanUse { get; set; }
    public DateTime GetDate { get; set; }
    public DateTime ReadDate { get; set; }
    public DateTime UseDate { get; set; }

}
