/*
 * Sets up each garage test with a fresh GameServer, a reset Engine, console output captured in
 * m_log and the shared Rc logged in as Tanker. Tests run one at a time because they share the Rc
 * instance and the console writer.
 */
using System;
using System.IO;
using System.Linq;
using LevelObjects;
using MMO.Client.Unity.Reseption;
using MMO.Server;
using UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GarageTest
{
    protected GameServer m_server = new GameServer();
    protected Rc m_rc = Rc.Instance;
    protected StringWriter m_log = new StringWriter();

    public GarageTest()
    {
        Engine.Reset();
        Console.SetOut(m_log);
        m_rc.Login(m_server, "Tanker");
    }

    protected SelectCharacterScreen StartScreen()
    {
        SelectCharacterScreen screen = Garage.Build();
        Engine.Run(0.2f);
        return screen;
    }

    protected static bool Shown(Component part)
    {
        return part.gameObject.activeSelf;
    }

    protected static string PreviewedVehicle()
    {
        // Single throws unless exactly one TankView exists, so this also checks that only one
        // preview is shown.
        return UnityEngine.Object.FindObjectsOfType<TankView>().Single().name;
    }
}
