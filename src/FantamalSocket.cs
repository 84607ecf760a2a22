/*
 * Declares FantamalSocket as a TcpLink subclass that adds no members.
 */
using huqiang;
using LitJson;
using System.Net.Sockets;
using UnityEngine;

public class FantamalSocket : TcpLink
{
    
}
