/*
 * Tests the client's network layer against a bare TcpListener on a loopback port, with the test
 * itself acting as the server. It accepts the client's socket, reads the framed request that a
 * player call sends, and writes a framed reply back. It then checks that the model changes only
 * once the client is pumped. Each frame is a little-endian Int32 length that counts the two-byte
 * message id plus the payload, followed by the id and then the payload.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Adventure.Client.Logic.Controller;
using DogSE.Client.Core;
using Xunit;

namespace Adventure.Tests.Client
{
    /// <summary>Shares the static task manager and Templates, so runs apart from the other tests.</summary>
    [CollectionDefinition("Client", DisableParallelization = true)]
    public class ClientCollection
    {
    }

    /// <summary>A controller's request on the wire and its reply through NetController, with this test as the server.</summary>
    [Collection("Client")]
    public class NetTests
    {
        [Fact]
        public void ReplyRunsItsHandlerOnThePumpAndUpdatesTheModel()
        {
            // Port 0 lets the OS choose a free port, and the connect call below reads it back from
            // LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var gc = new GameController();
            try
            {
                gc.Net.StartWorld();
                gc.Net.ConnectServer("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                using (var server = listener.AcceptTcpClient())
                {
                    var stream = server.GetStream();
                    Server.ServerFixture.Pump(() => gc.Net.Connected);

                    gc.Player.GetEatedFoods();
                    var reader = new BinaryReader(stream);
                    // This is an empty request: the length of 2 covers only the two-byte message
                    // id 1410 that is read next.
                    Assert.Equal(2, reader.ReadInt32());
                    Assert.Equal(1410, reader.ReadUInt16());

                    var eaten = new DateTime(2026, 1, 2, 3, 4, 5);
                    var payload = new MemoryStream();
                    var w = new BinaryWriter(payload);
                    w.Write(1);
                    w.Write(201);
                    w.Write(1);
                    w.Write(eaten.Ticks);
                    var frame = new BinaryWriter(stream);
                    // The length counts the message id's two bytes plus the payload, matching the
                    // length read for the request above.
                    frame.Write((int)payload.Length + 2);
                    frame.Write((ushort)1411);
                    frame.Write(payload.ToArray());
                    frame.Flush();

                    // The sleep gives the socket time to receive the reply, yet the model must
                    // still be empty, because the reply's handler runs only when the pump is
                    // driven.
                    Thread.Sleep(100);
                    Assert.Null(gc.Model.Player.EatedFoods);
                    Server.ServerFixture.Pump(() => gc.Model.Player.EatedFoods != null);
                    Assert.Equal(201, gc.Model.Player.EatedFoods[0].FoodId);
                    Assert.Equal(eaten, gc.Model.Player.EatedFoods[0].LastEatTime);
                }
            }
            finally
            {
                // Closes the client socket and the listener even when an assert fails, so the port
                // and connection never outlive the test.
                gc.Net.NetState.NetSocket.CloseSocket();
                listener.Stop();
            }
        }
    }
}
