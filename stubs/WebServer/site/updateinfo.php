<html><body><h1>Update site stand-in</h1><p>Served by stubs/WebServer for the Update program.</p></body></html>
