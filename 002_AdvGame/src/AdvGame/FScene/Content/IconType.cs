/*
 * Lists the icon sizes Normal, Large and Samll as enum values.
 */
using System.IO.Compression;
using UnityEngine;

namespace AdvGame.FScene.Content
{
    public enum IconType
    {
        Normal,         // 标准图标
        Large,          // 大图标
        Samll,          // 小图标
    }
}
