/*
 * Keeps one static in-memory list of Post objects, sorted newest first by GetDate. Summon or
 * AddPost fills it, and the Get methods filter it with FindAll, which returns new lists.
 * GetPostListAll is the exception and hands back the internal list itself. HaveNewPost is set by
 * AddPost and recomputed by NewPostCheck; ReadPost leaves it unchanged.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PostMan : Singleton<PostMan>
{
    public static Post PostStack;

    private static List<Post> _postList = new List<Post>();
    public static bool HaveNewPost = false;

    public static void Summon(List<Post> _posts)
    {
        // The caller's list is kept by reference, so later changes on either side show up in both.
        _postList = _posts;
        _postList.Sort(new PostDateComparer());
    }

    private class PostDateComparer : System.Collections.Generic.IComparer<Post>
    {
        public int Compare(Post x, Post y)
        {
            // Negating CompareTo sorts in descending order, so a post received Tuesday comes
            // before one received Monday. List.Sort is not stable, so posts with equal dates may
            // swap places.
            return -x.GetDate.CompareTo(y.GetDate);
        }

        public int Compare(object x, object y)
        {
            return Compare((Post)x, (Post)y);
        }
    }

    public static List<Post> GetPostList()
    {
        return _postList.FindAll(_post => _post.CanUse);
    }

    public static List<Post> GetPostListAll()
    {
        return _postList;
    }

    public static List<Post> GetNotReadPostList(bool _notRead)
    {
        return _postList.FindAll(_post => !_post.IsRead);
    }

    public static List<Post> GetPostListInCondition(string _matchCondition)
    {
        return _postList.FindAll(_post => _post.Title.IndexOf(_matchCondition) > -1);
    }

    public static Post GetPostBySeq(int _seq)
    {
        return _postList.Find(_post => _post.PostSeq == _seq);
    }

    public static bool NewPostCheck()
    {
        HaveNewPost = _postList.FindAll(_post => !_post.IsRead).Count > 0;
        return HaveNewPost;
    }

    public static void ReadPost(Post _post)
    {
        _post.IsRead = true;
        _post.ReadDate = DateTime.Now;
    }

    public static void UsePost(Post _post)
    {
        _post.CanUse = false;
        _post.UseDate = DateTime.Now;

        // Once removed, the post no longer appears in any query. The CanUse and UseDate changes
        // are visible only through the caller's own reference.
        RemovePost(_post);
    }

    public static void RemovePost(Post _post)
    {
        _postList.Remove(_post);
    }

    public static void AddPost(Post _post)
    {
        _postList.Add(_post);
        _postList.Sort(new PostDateComparer());
        HaveNewPost = true;
    }
}
